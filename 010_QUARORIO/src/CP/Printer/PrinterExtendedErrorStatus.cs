using System;
using System.Drawing.Design;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// specifies the current status of the printer.
    /// </summary>
    [Flags]
    public enum PrinterExtendedErrorStatus
    {
        /// <summary>
        /// NoError is 0, so a default or unset value reads as no error; its label is empty, so
        /// nothing is shown for it.
        /// </summary>
        [QUARORIOLabel("")]
        NoError				        =   0,

        /// <summary>
        /// Every code has an explicit number, so reordering members leaves values unchanged, but
        /// changing a number changes what any stored or compared value means.
        /// </summary>
        [QUARORIOLabel("Fatal Error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Fatal_Error")]
        FatalError			        =   1,

        [QUARORIOLabel("Port is not selected;Printing other I/F data", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Port_Error")]
        PortError			        =   2,

        [QUARORIOLabel("Front cover open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Cover_Open")]
        CoverOpen			        =   3,

        [QUARORIOLabel("Paper jam", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Paper_Jam")]
        PaperJam			        =   4,

        /// <summary>
        /// The label lists several cartridge conditions, all reported under this one code;
        /// Ink_Cartridge_Error (33) is a separate code with its own resource key.
        /// </summary>
        [QUARORIOLabel("Replace ink cartridge;Ink extremely low, Replace Cartridge, No ink cartridge, Disabled Ink cartridge, Wrong dye/pigment/destination/ color, Wrong Logo, Replacing ink cartridge", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Cartridge_Error")]
        CartridgeError		        =   5,

        [QUARORIOLabel("Paper out", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Paper_Out")]
        PaperOut			        =   6,

        /// <summary>
        /// PanelWait's key is Panel_Setting. Keys do not follow member names, so look a code's text
        /// up by its SearchValue.
        /// </summary>
        [QUARORIOLabel("Wait for Panel setting", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Panel_Setting")]
        PanelWait			        =   7,

        [QUARORIOLabel("Wrong paper path", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperPath_Error")]
        PaperPathError		        =   8,

        [QUARORIOLabel("Sheet size error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "SheetSize_Error")]
        SheetSizeError		        =   9,

        [QUARORIOLabel("Sheet eject error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "SheetEject_Error")]
        SheetEjectError		        =   10,

        [QUARORIOLabel("Maintenance Box full", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceBox_Full")]
        MaintenanceBoxFull	        =   11,

        /// <summary>
        /// From PaperCut_Error (13) on, members use underscores. The SearchValue keys are separate
        /// strings, so renaming a member leaves its resource lookup unchanged.
        /// </summary>
        [QUARORIOLabel("Borderless Maintenance Box full", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BorderlessMaintenanceBox_Full")]
        BorderlessMaintenanceBoxFull =  12,

        [QUARORIOLabel("Paper cut error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperCut_Error")]
        PaperCut_Error              =  13,

        [QUARORIOLabel("Paper set lever released", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "LeverFree_Error")]
        LeverFree_Error             =  14,

        [QUARORIOLabel("Could not detect printer nozzles", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Nozzles_Detect_Error")]
        Nozzles_Detect_Error        =  15,

        [QUARORIOLabel("Paper check error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperCheck_Error")]
        PaperCheck_Error            =  16,

        [QUARORIOLabel("Paper skew error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperSkew_Error")]
        PaperSkew_Error             =  17,

        [QUARORIOLabel("Ink cover open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InkCover_Open")]
        InkCover_Open               =  18,

        [QUARORIOLabel("Black ink type mismatch", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BlackInk_Mismatch")]
        BlackInk_Mismatch            = 19,

        [QUARORIOLabel("Manual feed sheet is not loaded", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Manual_Sheet_Not_Loaded")]
        Manual_Sheet_Not_Loaded     =  20,

        [QUARORIOLabel("Maintenance tank missing", ResourceType = 
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceTank_Missing")]
        MaintenanceTank_Missing =  21,
        [QUARORIOLabel("Borderless maintenance tank missing", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BorderlessMaintenanceTank_Missing")]
        BorderlessMaintenanceTank_Missing = 22,

        [QUARORIOLabel("Command error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Command_Error")]
        Command_Error = 23,

        [QUARORIOLabel("Ink mark sensor gain error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Gain_Error")]
        Gain_Error = 24,

        [QUARORIOLabel("Auto adjustment disabled error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "AutoAdjust_Error")]
        AutoAdjust_Error = 25,

        [QUARORIOLabel("Cleaning failed", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Clean_Failed")]
        Clean_Failed = 26,

        [QUARORIOLabel("Cannot open ink cover", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InkOpen_Failed")]
        InkOpen_Failed = 27,

        /// <summary>
        /// The key "MaintenancTank_Capacity" is spelled differently from the member name; lookup
        /// uses the key exactly as written, so it must match the resource entry, not the member.
        /// </summary>
        [QUARORIOLabel("Not enough maintenance tank capacity", ResourceType = 
            typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenancTank_Capacity")]
        MainenanceTank_Cap_Too_Low = 28,

        [QUARORIOLabel("Not enough ink", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Ink_Too_Low")]
        Ink_Too_Low = 29,

        [QUARORIOLabel("Take up error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "TakeUp_Error")]
        TakeUp_Error = 30,

        /// <summary>
        /// Key and label use ACCEL in capitals while the member is Accel_Error; the key must match
        /// the resource entry as spelled.
        /// </summary>
        [QUARORIOLabel("ACCEL error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "ACCEL_Error")]
        Accel_Error = 31,

        [QUARORIOLabel("Take up reel device error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "TakeUpReelDevice_Error")]
        TakeUpReelDevice_Error = 32,

        [QUARORIOLabel("Ink cartridge error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Ink_Cartridge_Error")]
        Ink_Cartridge_Error = 33,

        [QUARORIOLabel("Insufficient memory", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Insufficient_Memory")]
        Insufficient_Memory = 34,

        [QUARORIOLabel("Paper unloading error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Paper_Unloading_Error")]
        Paper_Unloading_Error = 35,

        [QUARORIOLabel("Storage device error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Storage_Device_Error")]
        Storage_Device_Error = 36,

        [QUARORIOLabel("Maintenance error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Maintenance_Error")]
        Maintenance_Error = 37,

        /// <summary>
        /// MiddleMaintenanceBox_Full (38) and MiddleMaintenanceTank_Missing (41) both concern the
        /// middle unit but are separate codes; only the resource key links each to its text.
        /// </summary>
        [QUARORIOLabel("Middle maintenance box is full", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MiddleMaintenanceBox_Full")]
        MiddleMaintenanceBox_Full = 38,

        [QUARORIOLabel("Maintenance box compartment cover is open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceBox_CompartmentCover_Open")]
        MaintenanceBox_CompartmentCover_Open = 39,

        [QUARORIOLabel("Guide error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Guide_Error")]
        Guide_Error = 40,

        /// <summary>
        /// The label says box while the member and key say tank; only the key ties this code to its
        /// resource text.
        /// </summary>
        [QUARORIOLabel("Middle maintenance box not detected", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MiddleMaintenanceTank_Missing")]
        MiddleMaintenanceTank_Missing = 41,

        [QUARORIOLabel("Maintenance cover open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceCover_Open")]
        MaintenanceCover_Open = 42,

        [QUARORIOLabel("Roll paper folder lock", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Roll_Paper_Folder_Lock")]
        Roll_Paper_Folder_Lock = 43,

        [QUARORIOLabel("Maintenance kit expired", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Maintenance_Kit_Expired")]
        Maintenance_Kit_Expired = 44,

        [QUARORIOLabel("Maintenance kit not detected", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Maintenance_Kit_Missing")]
        Maintenance_Kit_Missing = 45,

        [QUARORIOLabel("Ink sedimentation error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Ink_Sedimentation_Error")]
        Ink_Sedimentation_Error = 46,

        [QUARORIOLabel("Violet/LLK ink type mismatch", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "VioletLLK_Mismatch")]
        VioletLLK_Mismatch = 47,

        [QUARORIOLabel("Ink set mismatch", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InkSet_Mismatch")]
        InkSet_Mismatch = 48,

        /// <summary>
        /// The highest code is 49; append new codes after it with the next number so existing
        /// values keep their meaning, each with its own SearchValue key.
        /// </summary>
        [QUARORIOLabel("SNMP Authentication Failed", ResourceType =
            typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Snmp_Authentication_Failed")]
        Snmp_Authentication_Failed = 49
    }
}
