/*
 * Entity for a named paper size with Width, optional Height, Roll and UserDefined flags and a Unit
 * Guid; its PaperSizeType collection starts empty.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class PaperSize
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public bool Roll { get; set; }

    public bool UserDefined { get; set; }

    public double Width { get; set; }

    public double? Height { get; set; }

    public Guid Unit { get; set; }

    /// <summary>
    /// Suffixed with 1 because the class already has a member named Unit.
    /// </summary>
    public virtual Unit Unit1 { get; set; }
    public virtual ICollection<PaperSizeType> PaperSizeType { get; set; } = new HashSet<PaperSizeType>();
}
