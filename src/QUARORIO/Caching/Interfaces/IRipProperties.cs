/*
 * Defines the RIP settings of a job element: Photoshop EPS switch, output mode, screen set and its
 * channels, resolution and unit, antialiasing switch, quality and filter, advanced settings, extra
 * settings as an XML string and page layout. Most members carry the RIP validation use case; the
 * screen set and the channel edit methods also carry StripScreeningAngle. IsEqual takes another
 * IRipProperties and returns a bool.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Rip;
using System;
using System.Collections.Generic;


namespace QUARORIO.Caching.Interfaces
{
    using Types = QUARORIO.CPTypes.Types;
    public interface IRipProperties
    {
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        bool DontRipPhotoshopEps { get; set; }         
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        Types.RipOutputMode RipOutputMode { get; set; }
        
        [ValidationUseCase(UseCase = UpdateUseCase.StripScreeningAngle)]
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        Guid ScreenSet { get; set; }
        /// <summary>
        /// RipChannels carries only the RIP use case, while the add, insert and remove methods
        /// below also carry StripScreeningAngle, so channel edits through these methods and through
        /// the list setter are tagged differently.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        IList<IScreenSetChannel> RipChannels { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.StripScreeningAngle)]
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        void AddRipScreenSetChannel(IScreenSetChannel iScreenSetChannel);
        [ValidationUseCase(UseCase = UpdateUseCase.StripScreeningAngle)]
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        void InsertRipScreenSetChannel(int iIndex, IScreenSetChannel iScreenSetChannel);
        [ValidationUseCase(UseCase = UpdateUseCase.StripScreeningAngle)]
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        void RemoveRipScreenSetChannel(int iIndex);
            
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        double Resolution { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        ResolutionUnit ResoulutionUnit { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        bool Antialiasing { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        int AntialiasingQuality { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        Types.AntialiasFilter AntialiasingFilter { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        IAdvancedRipProperties AdvancedRipProperties { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        string ExtraRipSettingsXml { get; set; }
        /// <summary>
        /// RipPageLayout has a setter but no validation use case attribute.
        /// </summary>
        RipPageLayout RipPageLayout { get; set; }

        bool IsEqual(IRipProperties ripProperties);
    }
}
