using System;
using System.Linq;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Managers;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using Xunit;

namespace QUARORIO.Tests
{
    // A frame goes to the database as the job tree accessor writes it and comes back, as the RIP service reads
    // it, with the one profile its image uses still in use.
    public class JobTreeFrameTests
    {
        [Fact]
        public void FrameXmlReadsBackWithItsProfile()
        {
            var frame = new Frame { State = FrameState.WaitingForRip };
            var image = new ImageDef { Name = "proof", ColorProcess = new ColorProcessStandard() };
            image.SourceImageDescription = new SourceImageDescription { FileName = "proof.pdf", NumberOfPages = 1 };
            image.ColorProcess.TypeOfProfile = ProfileType.MxnProfile;
            frame.AddChild(image);
            IJobTreeAccessor accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();

            string xml;
            Assert.True(accessor.GetFrameXml(frame, Guid.NewGuid(), out xml).Succeeded);
            IFrame read;
            var result = accessor.CreateFrame(xml, out read);

            Assert.True(result.Succeeded, result.UserMessage);
            IImage readImage = read.ReadOnlyChildsList.OfType<IImage>().Single();
            Assert.Equal(ProfileType.MxnProfile, readImage.ColorProcess.TypeOfProfile);
            Assert.False(readImage.ColorProcess.Profiles.First(p => p.ProfileType == ProfileType.MxProfile).InUse);
        }
    }
}
