/*
 * Entity belonging to one GalvaFenTicket through GalvaFenTicketId, carrying a State with Message
 * and Checksum, a shadow state and a transmitted state each with its own nullable timestamp, and a
 * proof verification result stored as XML.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

/// <summary>
/// Image row of a GalvaFen ticket; page and copy numbers locate it within the frame's output.
/// </summary>
public class GalvaFenImage
{
    public string Name { get; set; }

    public Guid GalvaFenTicketId { get; set; }

    public string State { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Nullable, so an image need not be tied to a frame; the Frame navigation then has no row to
    /// load.
    /// </summary>
    public Guid? FrameId { get; set; }

    public string Checksum { get; set; }

    public string ShadowState { get; set; }

    public DateTime? ShadowTimestamp { get; set; }

    public string TransmittedState { get; set; }

    public DateTime? TransmittedTimestamp { get; set; }

    public string ProofVerificationResultXml { get; set; }

    public string TransmittedProofVerificationResultChecksum { get; set; }

    public int PageNumber { get; set; }

    public int CopyNumber { get; set; }

    public Guid ID { get; set; }
    /// <summary>
    /// Starts empty, so GalvaFenFileImage rows can be added to a new image without a null check.
    /// </summary>
    public virtual ICollection<GalvaFenFileImage> GalvaFenFileImage { get; set; } = new HashSet<GalvaFenFileImage>();

    public virtual GalvaFenTicket GalvaFenTicket { get; set; }

    public virtual Frame Frame { get; set; }
}
