/*
 * Describes one channel of a screen set: display color and icon, the set Guid, RGB bytes, channel
 * name, nominal and actual screen angle, nominal frequency with a read-only ScreenFrequency, unit,
 * resolution, dot form and a file path. SetScreenAngles writes both angles in one call and, like
 * the screen set on IRipProperties, is also tagged with StripScreeningAngle.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;

using System;
using System.Drawing;
using System.Xml.Serialization;

namespace QUARORIO.Caching.Interfaces
{
    using Types = QUARORIO.CPTypes.Types;
    public interface IScreenSetChannel
    {
        /// <summary>
        /// XmlSerializer skips ShowColor and DisplayColorOrIcon, so among these members a
        /// serialized channel carries its color only through R, G and B.
        /// </summary>
        [XmlIgnore]
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)] 
        Color ShowColor { get; set; }
        [XmlIgnore]
        object DisplayColorOrIcon { get; set; }

        Guid SetID { get; }
        byte R { get; set; }
        byte G { get; set; }
        byte B { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        string ChannelName { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        double NominalScreenAngle { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        double NominalScreenFrequency { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        double ScreenAngle { get; set; }

        //readonly property
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]   
        double ScreenFrequency { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        ScreenSizeUnit Unit { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        double Resolution { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        Types.DotForm DotForm { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        string FilePathName { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.StripScreeningAngle)]
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        void SetScreenAngles(double angle, double nominalAngle);
        
        IScreenSetChannel GetClonedChannel(bool sync);

        bool IsEqual(IScreenSetChannel screenSetChannel);
    }
}
