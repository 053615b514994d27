/*
 * Public-field container for frame settings that initialises nothing. Reference fields start null,
 * the two Guids start as Guid.Empty, and DefaultScaleType holds its type's default until a caller
 * assigns them.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Caching.Interfaces
{
    public class QuarorioFrameParameters
    {
        /// <summary>
        /// Keyed by String; this class never creates the dictionary, so readers must handle null.
        /// </summary>
        public Dictionary<String, IPageSelectionInfo> FileInfos;                                        //[GUI->DLL]
        public Guid PatternID;                                                                          //[GUI->DLL]
        public IColorProcessStandard Standard;                                                          //[GUI->DLL / GUI state]
        public String DefJobElementsXml;                                                                //[GUI->DLL]
        public IWorkflow Workflow;                                                                      //[GUI->DLL]

        public ICCEngine DefaultEngine;                                                                 //[GUI state]
        public Guid UnitID;                                                                             //[GUI state]
        public ScaleOption DefaultScaleType;
    }
}
