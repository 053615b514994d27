/*
 * Profile creation task with an ID, a name, images keyed by Guid and a preview flag. It can build
 * a preview profile, start, poll, cancel and finish creation, and derive a non-preview task from a
 * gamut and a next-gen flag.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface ICPMcpProfileTask
    {
        Guid Id { get; }

        string Name { get; }

        Dictionary<Guid, string> Images { get; }

        bool ForPreview { get; }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult CreatePreviewProfile();

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult StartProfileCreation();

        bool GetProfileCreationStatus(ref string message, ref bool isFinshed, out string lastMessage);

        void Cancel();

        MxnProfileResult FinishProfileCreation();

        ICPMcpProfileTask CreateNonPreviewTask(string outputGamut, bool useNextGenProfiles);
    }
}
