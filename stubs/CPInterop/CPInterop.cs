// Stand-in for the RIP engine's COM interop (QUARORIO.CPInterop): the native image-processing
// chain that reads a job (Container4IRead...), digs out channels, and writes images or printer
// data (Container4IWrite...), reporting progress to a status sink. The native engine is not
// present here. Reading a job therefore fails at Init with a clear message, reported to the
// status sinks first, so a host RIP job ends as failed instead of hanging; the writers keep what
// they are told. The XML parameter classes of the writers do their real work (XML output).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace QUARORIO.CPInterop
{
    /// <summary>State of a job as a status sink reports it to the engine.</summary>
    public enum StatusType
    {
        stNew,
        stNotStarted,
        IsQueued,
        stInProgress,
        stIsCompletedSuccessfully,
        stIsWithErr,
        stIsAborted,
    }

    /// <summary>Status sink the engine reports errors and progress to, and asks for the job state.</summary>
    public abstract class StatusManaged
    {
        public abstract void SetError(string message, Guid id);
        public abstract void SetStatus(int progress, string message, Guid id);
        public abstract void GetStatus(Guid id, out StatusType status, out string message, out int progress);
    }

    /// <summary>Kind of image data a reader delivers.</summary>
    public enum ImageDataType
    {
    }

    /// <summary>Colour of an image channel.</summary>
    public enum ChannelType
    {
        Cyan,
        Magenta,
        Yellow,
        Black,
        Spotter,
    }

    /// <summary>Description of one image channel.</summary>
    public class ChInfo
    {
        public ChannelType ChType { get; set; }
        public string SpotName { get; set; }
    }

    /// <summary>Common part of the engine's chain elements: the init XML and the status sinks.</summary>
    public abstract class Container4ChainElement
    {
        protected readonly List<StatusManaged> _statusSinks = new List<StatusManaged>();
        protected string _initXml;

        public object ComObject
        {
            get { return this; }
        }

        public void AddStatus(StatusManaged status)
        {
            _statusSinks.Add(status);
        }

        protected void ReportError(string message)
        {
            foreach (StatusManaged sink in _statusSinks)
                sink.SetError(message, Guid.Empty);
        }
    }

    /// <summary>A reading chain element; the engine that delivers the image lines is not present.</summary>
    public class Container4IRead : Container4ChainElement
    {
        private const string EngineMissing = "The RIP engine is not installed; the job cannot be read.";

        public virtual void Init(string xml)
        {
            _initXml = xml;
            ReportError(EngineMissing);
            throw new InvalidOperationException(EngineMissing);
        }

        public void ReadInfo(ref ImageDataType type, ref int channels, ref int bitsPerPixel, ref int width, ref int height, ref ChInfo[] channelInfo)
        {
            throw new InvalidOperationException(EngineMissing);
        }

        public void FinishRead(bool aborted)
        {
        }
    }

    /// <summary>Reads a print job and knows its processing chains.</summary>
    public class Container4IReadManager : Container4IRead
    {
        public void GetParams(string name, ref string value)
        {
            throw new InvalidOperationException("The RIP engine is not installed; no job parameter '" + name + "' is known.");
        }
    }

    /// <summary>Reads a label job.</summary>
    public class Container4LabelJob : Container4IRead
    {
    }

    /// <summary>A writing chain element; it keeps the image description it is given.</summary>
    public class Container4IWrite : Container4ChainElement
    {
        public ImageDataType Type { get; private set; }
        public int Channels { get; private set; }
        public int BitsPerPixel { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public ChInfo[] ChannelInfo { get; private set; }
        public bool Finished { get; private set; }

        public void Init(string xml)
        {
            _initXml = xml;
        }

        public void WriteInfo(ImageDataType type, int channels, int bitsPerPixel, int width, int height, ChInfo[] channelInfo)
        {
            Type = type;
            Channels = channels;
            BitsPerPixel = bitsPerPixel;
            Width = width;
            Height = height;
            ChannelInfo = channelInfo;
        }

        public void FinishWrite(bool aborted)
        {
            Finished = !aborted;
        }
    }

    /// <summary>Writes an intermediate image file.</summary>
    public class Container4GMGimageWrite : Container4IWrite
    {
    }

    /// <summary>Writes an image file (TIFF).</summary>
    public class Container4WriteImage : Container4IWrite
    {
    }

    /// <summary>Parameters of Container4GMGimageWrite.</summary>
    public class Xml4WriteImage
    {
        public enum eGMGimage2Compresion
        {
            COMPRESION_NONE,
            COMPRESION_RLE,
        }

        public eGMGimage2Compresion compresion;
        public bool singleModus;
        public int x_resolution_ct;
        public int y_resolution_ct;
        public string outputDir;
        public string title;

        public string Save2Xml()
        {
            return XmlText.Of(this);
        }
    }

    /// <summary>Parameters of Container4WriteImage.</summary>
    public class Xml4WriteTiff
    {
        public string id;
        public int padding;
        public int channels;
        public string resolutionunit;
        public double ct_resolution;
        public double lw_resolution;
        public string fileformat;
        public string title;
        public string extension;
        public string outputDir;
        public bool onlyCt;
        public bool onlyLw;
        public bool writeCMYK;
        public bool lwPixelToCt;
        public bool writeSep;
        public int version;
        public bool leaveName;
        public bool trueRGB;
        public string software;

        public string Save2Xml()
        {
            return XmlText.Of(this);
        }
    }

    internal static class XmlText
    {
        public static string Of(object parameters)
        {
            XmlSerializer serializer = new XmlSerializer(parameters.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, parameters);
                return writer.ToString();
            }
        }
    }
}

namespace ChannelDiggerBridge
{
    using QUARORIO.CPInterop;

    /// <summary>Chain element that picks channels out of the image of a reading chain.</summary>
    public class Container4ChannelDigger : Container4IRead
    {
        public static readonly Guid ClsID = new Guid("5B0E4C51-7C9A-4F0B-9C1E-2F7E6B4D3A10");

        private Container4IRead _source;

        public void BuildReadChain(Container4IRead source)
        {
            _source = source;
        }
    }
}
