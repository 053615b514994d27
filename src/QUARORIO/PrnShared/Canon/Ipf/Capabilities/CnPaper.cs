/*
 * Describes one paper type of the media library in a form that XmlSerializer can write and read
 * back. A paper is identified by a PaperType and PaperTypeEx pair. The pair is serialized as
 * decimal text through the string properties, while the ushort properties share the same fields. A
 * derived paper can point to a parent, copying its Matte and Borderless and serializing it nested
 * inside. PaperGuid is computed from PaperTypeEx unless one has been set explicitly.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    [XmlRoot(ElementName = "Paper", Namespace = "Canon")]
    public class CnPaper : Paper, ICnPaper
    {
        private int _paperDuplicateEnumerator;
        private ushort _paperType;
        private ushort _paperTypeEx;
        private bool _borderless;
        private CnPaper _parentPaper;

        private Guid _paperGuid = Guid.Empty;

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create instances; all fields keep their
        /// defaults until set.
        /// </summary>
        public CnPaper()
        {
        }

        public CnPaper(CanonDataMedia media)
        {
            // The Id combines MediaId and MediaIdEx, so two media with the same pair get the same
            // Id.
            Id = CanonDataMedia.CreateUniqueId(media.MediaId, media.MediaIdEx, 0);
            PaperType = media.MediaId;
            PaperTypeEx = media.MediaIdEx;
            Matte = media.UseMatteBlack;
            Borderless = media.HasBorderlessPrint;
            Name = media.MediaNameEnglish;
        }

        public CnPaper(ushort paperType, ushort paperTypeEx, string name, ICnPaper parentPaper)
        {
            Id = CanonDataMedia.CreateUniqueId(paperType, paperTypeEx, 0);
            PaperType = paperType;
            PaperTypeEx = paperTypeEx;
            Name = name;
            ParentPaper = parentPaper;

            // Without a parent, Matte and Borderless are left as they are rather than copied.
            if (parentPaper != null)
            {
                Matte = parentPaper.Matte;
                Borderless = parentPaper.Borderless;
            }
        }

        [XmlElement(ElementName = "PaperType")]
        public string PaperTypeStr
        {
            get
            {
                return _paperType.ToString();
            }
            set
            {
                // The value is parsed as a signed integer and then cast, so a negative text like
                // "-1" is stored as its wrapped ushort value, 65535.
                _paperType = (ushort)int.Parse(value);
            }
        }

        [XmlElement(ElementName = "PaperTypeEx")]
        public string PaperTypeExStr
        {
            get
            {
                return _paperTypeEx.ToString();
            }
            set
            {
                // Unlike PaperTypeStr, this parses directly as ushort, so text outside 0 to 65535
                // throws OverflowException.
                _paperTypeEx = ushort.Parse(value);
            }
        }

        [XmlElement(ElementName = "PaperDuplicateEnumerator")]
        public int PaperDuplicateEnumerator
        {
            get
            {
                return _paperDuplicateEnumerator;
            }
            set
            {
                _paperDuplicateEnumerator = value;
            }
        }

        [XmlIgnore]
        public Guid PaperGuid
        {
            get
            {
                if (_paperGuid != Guid.Empty)
                {
                    return _paperGuid;
                }

                // For example, PaperTypeEx 26 formats as 001a, giving
                // 00000000-0000-0000-0000-00000000001a. The x4 format always yields at least four
                // hex digits and a ushort never needs more, so the text is always a well-formed
                // GUID.
                return new Guid(String.Format("00000000-0000-0000-0000-00000000{0:x4}", _paperTypeEx));
            }
            set
            {
                _paperGuid = value;
            }
        }

        [XmlIgnore]
        public ushort PaperType
        {
            get
            {
                return _paperType;
            }
            set
            {
                _paperType = value;
            }
        }

        [XmlIgnore]
        public ushort PaperTypeEx
        {
            get
            {
                return _paperTypeEx;
            }
            set
            {
                _paperTypeEx = value;
            }
        }

        public bool Borderless
        {
            get
            {
                return _borderless;
            }
            set
            {
                _borderless = value;
            }
        }

        [XmlIgnore]
        public ICnPaper ParentPaper
        {
            get
            {
                return _parentPaper;
            }
            set
            {
                // Any ICnPaper that is not a CnPaper is stored as null, since the field and its
                // serialized form hold only CnPaper.
                _parentPaper = value as CnPaper;
            }
        }

        [XmlElement(ElementName = "ParentPaper")]
        public CnPaper ParentPaperSerialized
        {
            get
            {
                return _parentPaper;
            }
            set
            {
                _parentPaper = value;
            }
        }
    }
}
