/*
 * Join entity holding NativeType and ImageType Guids beside navigations to NativeTypes and
 * ImageTypes.
 */
using System;

namespace DbSetup.EFModel;

public class NativeContents
{
    public Guid ID { get; set; }

    public Guid NativeType { get; set; }

    public Guid ImageType { get; set; }

    public virtual ImageTypes ImageTypes { get; set; }

    public virtual NativeTypes NativeTypes { get; set; }
}
