/*
 * Each class here is a serializable wrapper that closes the generic
 * InterfaceSerializerFromPrnShared<T> over one printer or action interface. Each wrapper has a
 * parameterless constructor and one taking an instance, and both pass straight to the base class
 * without adding anything. PageSize sits beside the wrappers as a plain pair of dimensions.
 */
using System;

using QUARORIO.Tools.XML;

using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;


namespace QUARORIO.PrnShared.Api
{
    /// <summary>
    /// Both constructors only call the base class, so any behaviour for the wrapped instance comes
    /// from InterfaceSerializerFromPrnShared&lt;T&gt;.
    /// </summary>
    [Serializable]
    public class InterfaceSerializerOfIInstalledPrinter :
        InterfaceSerializerFromPrnShared<IInstalledPrinter>
    {
        public InterfaceSerializerOfIInstalledPrinter()
            : base()
        {
        }
        public InterfaceSerializerOfIInstalledPrinter(IInstalledPrinter node)
            : base(node)
        {
        }
    }
}

namespace QUARORIO.PrnShared.Api.CpAction
{
    [Serializable]
    public class InterfaceSerializerOfIcpAdvancedPaper :
        InterfaceSerializerFromPrnShared<IcpAdvancedPaper>
    {
        public InterfaceSerializerOfIcpAdvancedPaper()
            : base()
        {
        }
        public InterfaceSerializerOfIcpAdvancedPaper(IcpAdvancedPaper node)
            : base(node)
        {
        }
    }

    [Serializable]
    public class InterfaceSerializerOfIcpCuttingSettings :
        InterfaceSerializerFromPrnShared<IcpCuttingSettings>
    {
        public InterfaceSerializerOfIcpCuttingSettings()
            : base()
        {
        }
        public InterfaceSerializerOfIcpCuttingSettings(IcpCuttingSettings node)
            : base(node)
        {
        }
    }

    /// <summary>
    /// Width and height are public doubles with no unit or range recorded, so every writer and
    /// reader must use the same unit.
    /// </summary>
    public class PageSize
    {
        public double width;
        public double height;
    }

    [Serializable]
    public class InterfaceSerializerOfIcpPrintJobHwSettings :
        InterfaceSerializerFromPrnShared<IcpPrintJobHwSettings>
    {
        public InterfaceSerializerOfIcpPrintJobHwSettings()
            : base()
        {
        }
        public InterfaceSerializerOfIcpPrintJobHwSettings(IcpPrintJobHwSettings node)
            : base(node)
        {
        }
    }

    [Serializable]
    public class InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings :
        InterfaceSerializerFromPrnShared<IcpPrintJobPageCalisetHwSettings>
    {
        public InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings()
            : base()
        {
        }
        public InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings(IcpPrintJobPageCalisetHwSettings node)
            : base(node)
        {
        }
    }
}
