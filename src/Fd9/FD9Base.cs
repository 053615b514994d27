/*
 * Wraps the exported functions of a native measurement SDK behind protected methods for
 * subclasses, and declares the managed classes, structs and enums that those functions read and
 * write. Before each call, a wrapper sizes every fixed-length array field to its marshalled
 * length, then passes values by pointer, by ref or as class references, and copies native outputs
 * back. Some outputs are released only on Success. The application name given to the constructor
 * is the only instance state, and it goes with every connect. Capture results are read in two
 * steps: one call learns the image size and a second supplies a buffer of that size. Connect
 * retries once after a disconnect.
 */
namespace Fd9
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Every wrapper is protected, so callers reach the device through a derived class. The public
    /// surface is the constructor, AREA_MAX and the nested types.
    /// </summary>
    public class Fd9Base
    {
        /// <summary>
        /// Length of every area, layout and clip rectangle array, used both for their SizeConst and
        /// for the allocations below, so the arrays always match the marshalled layout.
        /// </summary>
        public const int AREA_MAX = 50;
        /// <summary>
        /// The initializer is always replaced, since the only constructor assigns this field.
        /// </summary>
        private string _applicationName = "QUARORIO Application";

        /// <summary>
        /// This name is sent with every connect attempt.
        /// </summary>
        public Fd9Base(string applicationName)
        {
            // Stored without a null or length check, and Connect passes exactly this value to
            // native.
            this._applicationName = applicationName;
        }

        /// <summary>
        /// illuminant should hold USERILL_LEN (97) floats.
        /// </summary>
        protected KmResult RegisterUserIlluminant(float[] illuminant)
        {
            // The caller's array reference goes into a new class instance, which P/Invoke passes
            // as a pointer to a block of 97 inline floats. An array of any other length does not
            // match that declared layout.
            KmResult result = FD9_RegisterUserIlluminant(new FD9_UserIlluminantClass { data = illuminant });
            return result;
        }

        /// <summary>
        /// Each import is resolved by its EntryPoint name in FD9SDK.dll.
        /// </summary>
        [DispId(1)]
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetDeviceList")]
        private static extern unsafe KmResult FD9_GetDeviceList([In, Out] FD9_DeviceData[] devices, uint* count, uint* listlength);
        /// <summary>
        /// Takes no arguments. Capture results are read afterwards through FD9_GetCaptureResult.
        /// </summary>
        [DllImport("FD9SDK.dll", EntryPoint="FD9_StartCapture"), DispId(0x11)]
        private static extern KmResult FD9_StartCapture();
        /// <summary>
        /// The found flag and image size come out through pointers to locals. The barcode and image
        /// structs go by ref, so the marshaller copies them in before the call and back after it.
        /// </summary>
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetCaptureResult"), DispId(0x12)]
        private static extern unsafe KmResult FD9_GetCaptureResult(FD9_eBarcodeResult* pBarcodeFound, ref FD9_BarcodeData pBarcodeData, uint* pImageSize, ref FD9_Image pCaptureImage);
        /// <summary>
        /// [In, Out] copies the float array back into managed memory after the call. length is a
        /// pointer holding the capacity, and the input position is a class, so it travels as a
        /// pointer.
        /// </summary>
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetData"), DispId(0x1b)]
        private static extern unsafe KmResult FD9_GetData(ref FD9_PatchPosition outPatchPosition, [In, Out] float[] pData, uint* length, FD9_PatchPositionClass inPatchPosition);
        /// <summary>
        /// The job name is a string, so the default ANSI marshalling applies. The job ID is a ref
        /// uint, and the display image is the struct form passed by value.
        /// </summary>
        [DispId(10), DllImport("FD9SDK.dll", EntryPoint="FD9_RegisterJob")]
        private static extern KmResult FD9_RegisterJob(ref uint pJobID, string pJobName, uint chartSheets, FD9_DisplayImage pDisplayImage);
        /// <summary>
        /// Mode, row and column go by pointer. Both class parameters are reference types, so a null
        /// argument reaches native as a null pointer.
        /// </summary>
        [DispId(0x13), DllImport("FD9SDK.dll", EntryPoint="FD9_StartPatchRecognition")]
        private static extern unsafe KmResult FD9_StartPatchRecognition(FD9_eRecogMode* mode, FD9_ChartCoordinateClass pChartCoordinate, FD9_PatchColorsClass pPatchColors, uint* row, uint* column);
        /// <summary>
        /// All three screens are class-typed and each may be null, which RegisterDisplayImage uses
        /// to leave a screen undescribed.
        /// </summary>
        [DispId(15), DllImport("FD9SDK.dll", EntryPoint="FD9_RegisterDisplayImage")]
        private static extern KmResult FD9_RegisterDisplayImage(FD9_DisplayImageClass pInsertPaper, FD9_DisplayImageClass pInsertPaperOK, FD9_DisplayImageClass pMeasure);
        [DispId(12), DllImport("FD9SDK.dll", EntryPoint="FD9_GetJobList")]
        private static extern KmResult FD9_GetJobList(ref FD9_JobList pList);
        /// <summary>
        /// viewResult is read through a pointer to a local. The result image is a class, passed as
        /// a pointer to its sequential layout.
        /// </summary>
        [DllImport("FD9SDK.dll", EntryPoint="FD9_ExitMeasurement"), DispId(0x10)]
        private static extern unsafe KmResult FD9_ExitMeasurement(uint* viewResult, FD9_DisplayImageClass pResultImage);
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetPatchRecognitionResult2"), DispId(20)]
        private static extern unsafe KmResult FD9_GetPatchRecognitionResult2(uint* pReliablity, ref FD9_ChartLayout pChartLayout, ref FD9_ChartCoordinate pChartCoordinate);
        /// <summary>
        /// The network struct goes by ref here, so results come back into the caller's struct, but
        /// by value in FD9_SetNetworkSetting.
        /// </summary>
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetNetworkSetting"), DispId(9)]
        private static extern KmResult FD9_GetNetworkSetting(ref FD9_NetworkData pNetworkData);
        /// <summary>
        /// [In, Out] lets native fill the point array in place, and length carries its capacity by
        /// pointer.
        /// </summary>
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetMeasurePoint"), DispId(0x15)]
        private static extern unsafe KmResult FD9_GetMeasurePoint([In, Out] FD9_PatchMeasurePoint[] pMeasurePoint, uint* length);
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetStatus"), DispId(13)]
        private static extern KmResult FD9_GetStatus(ref FD9_Status pStatus);
        [DispId(3), DllImport("FD9SDK.dll", EntryPoint="FD9_Disconnect")]
        private static extern KmResult FD9_Disconnect();
        /// <summary>
        /// Its three settings go by value, unlike FD9_StartMeasurement2, which takes its two by
        /// pointer.
        /// </summary>
        [DispId(6), DllImport("FD9SDK.dll", EntryPoint="FD9_StartMeasurement")]
        private static extern KmResult FD9_StartMeasurement(uint measureType, uint resolutionMode, uint measureNotice);
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetSystemInfo"), DispId(4)]
        private static extern KmResult FD9_GetSystemInfo(ref FD9_SystemInfo pSystemInfo);
        [DllImport("FD9SDK.dll", EntryPoint="FD9_StartPreMeasurement"), DispId(5)]
        private static extern unsafe KmResult FD9_StartPreMeasurement(uint* preMeasureType, uint* row, uint* column);
        [DllImport("FD9SDK.dll", EntryPoint="FD9_StartMeasurement2"), DispId(0x16)]
        private static extern unsafe KmResult FD9_StartMeasurement2(FD9_eResolution* resolutionMode, uint* measureNotice);
        /// <summary>
        /// The job ID goes by value, so nothing is written back.
        /// </summary>
        [DllImport("FD9SDK.dll", EntryPoint="FD9_DeleteJob"), DispId(11)]
        private static extern KmResult FD9_DeleteJob(uint jobID);
        [DispId(0x17), DllImport("FD9SDK.dll", EntryPoint="FD9_GetPatchRecogResult")]
        private static extern unsafe KmResult FD9_GetPatchRecogResult(uint* pBarcodeFlag, ref FD9_BarcodeData pBarcode, ref FD9_ChartLayout pChartLayout, ref FD9_ChartCoordinate pChartCoordinate);
        /// <summary>
        /// The device data is a class, so it is sent as a pointer, and the application name is
        /// marshalled as an ANSI string by default.
        /// </summary>
        [DispId(2), DllImport("FD9SDK.dll", EntryPoint="FD9_Connect")]
        private static extern KmResult FD9_Connect(FD9_ConnectDeviceData pDeviceData, string pApplicationName);
        [DispId(0x19), DllImport("FD9SDK.dll", EntryPoint="FD9_SetOption")]
        private static extern unsafe KmResult FD9_SetOption(FD9_eOptionType* type, uint* value);
        [DllImport("FD9SDK.dll", EntryPoint="FD9_StopMeasurement"), DispId(7)]
        private static extern KmResult FD9_StopMeasurement();
        [DllImport("FD9SDK.dll", EntryPoint="FD9_RegisterUserIlluminant"), DispId(0x18)]
        private static extern KmResult FD9_RegisterUserIlluminant(FD9_UserIlluminantClass pUserIlluminant);
        [DllImport("FD9SDK.dll", EntryPoint="FD9_GetOption"), DispId(0x1a)]
        private static extern unsafe KmResult FD9_GetOption(FD9_eOptionType* type, uint* value);
        /// <summary>
        /// The struct is passed by value, so native receives a copy and nothing is copied back into
        /// the caller's struct.
        /// </summary>
        [DispId(8), DllImport("FD9SDK.dll", EntryPoint="FD9_SetNetworkSetting")]
        private static extern KmResult FD9_SetNetworkSetting(FD9_NetworkData pNetworkData);

        /// <summary>
        /// dataLength both sizes the float array and passes its capacity to native; for example,
        /// DATALEN_DENSITY gives a 4-float array. The position is copied out even when the call
        /// fails. Any length native writes back does not change pData's size.
        /// </summary>
        protected unsafe KmResult GetData(out FD9_PatchPosition outPatchPosition, out float[] pData, FD9_eLength dataLength, FD9_PatchPosition inPatchPosition)
        {
            // Starts with area, row and column all 0 before its address goes to native by ref.
            FD9_PatchPosition pPos = new FD9_PatchPosition();
            // The enum value is the float count. For DATALEN_COLOR this is 3, which gives a
            // 3-float array and a capacity of 3 sent by pointer.
            uint length = (uint) dataLength;
            pData = new float[length];
            // The caller's position is copied into a new class instance so it travels as a
            // pointer. pData is marshalled in and out as the import declares.
            KmResult result = FD9_GetData(ref pPos, pData, &length, new FD9_PatchPositionClass(inPatchPosition));
            outPatchPosition = pPos;
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// value is assigned whatever the result, so it is meaningful only when Success is
        /// returned.
        /// </summary>
        protected unsafe KmResult GetOption(FD9_eOptionType type, out uint value)
        {
            uint optionValue;
            // Both the option type and the output slot are passed by address. The type is this
            // method's own parameter copy, so the caller's variable is never changed.
            KmResult result = FD9_GetOption(&type, &optionValue);
            value = optionValue;
            return result;
        }

        /// <summary>
        /// Passes the colour space as its underlying uint.
        /// </summary>
        protected KmResult SetOption(FD9_eOptionType type, FD9_eColorSpace value)
        {
            // Example: OPTION_TYPE_DATATYPE with OPTION_DATATYPE_XYZ reaches the uint overload as
            // type 3 and value 2.
            return this.SetOption(type, (uint) value);
        }

        protected unsafe KmResult SetOption(FD9_eOptionType type, uint value)
        {
            // type and value are parameters, so their addresses point at this call's own stack
            // slots. These stay valid while native runs and need no fixed block.
            KmResult result = FD9_SetOption(&type, &value);
            return result;
        }

        /// <summary>
        /// Recognition starts in the given mode, with null chart coordinates and patch colours and
        /// with row and column of 0.
        /// </summary>
        protected unsafe KmResult StartPatchRecognition(FD9_eRecogMode mode)
        {
            FD9_ChartCoordinateClass pChartCoordinate = new FD9_ChartCoordinateClass();
            pChartCoordinate.areaCoordinate = new FD9_AreaCoordinateClass[AREA_MAX];
            pChartCoordinate.areaLayout = new FD9_AreaLayoutClass[AREA_MAX];
            pChartCoordinate.clipImage = new FD9_ImageClass();
            pChartCoordinate.clipImage.pImage = new byte[0];
            pChartCoordinate.clipRects = new FD9_ClipRectsClass();
            pChartCoordinate.clipRects.rect = new FD9_RectClass[AREA_MAX];
            FD9_PatchColorsClass pPatchColors = new FD9_PatchColorsClass();
            pPatchColors.patches = new PatchColorClass();
            pPatchColors.patches.color = new float[PatchColorClass.PATCH_COLOR_LEN];
            // Row and column go out as 0 through pointers, and any values native writes there
            // remain in these locals.
            uint row = 0;
            uint column = 0;
            KmResult result = FD9_StartPatchRecognition(&mode, null, null, &row, &column);
            return result;
        }

        /// <summary>
        /// Recognition with the chart coordinates and patch colours given by the caller.
        /// </summary>
        protected unsafe KmResult StartPatchRecognition(FD9_eRecogMode mode, FD9_ChartCoordinate chartCoordinate, FD9_PatchColors patchColors)
        {
            // Builds the class form field by field from the caller's struct form, because the
            // import takes class parameters that can be passed as pointers.
            FD9_ChartCoordinateClass pChartCoordinate = new FD9_ChartCoordinateClass();
            pChartCoordinate.sheetWidth = chartCoordinate.sheetWidth;
            pChartCoordinate.sheetHeight = chartCoordinate.sheetHeight;
            pChartCoordinate.allAreaCount = chartCoordinate.allAreaCount;
            pChartCoordinate.allPatchCount = chartCoordinate.allPatchCount;
            pChartCoordinate.clipEnable = chartCoordinate.clipEnable;
            // Each array is allocated at exactly AREA_MAX entries whatever the caller supplied, so
            // the inline arrays match their declared size.
            pChartCoordinate.areaLayout = new FD9_AreaLayoutClass[AREA_MAX];
            pChartCoordinate.areaCoordinate = new FD9_AreaCoordinateClass[AREA_MAX];
            pChartCoordinate.clipRects = new FD9_ClipRectsClass();
            // rectCount is copied unchanged, while exactly 50 rectangles are always sent beside
            // it.
            pChartCoordinate.clipRects.rectCount = chartCoordinate.clipRects.rectCount;
            pChartCoordinate.clipRects.rect = new FD9_RectClass[AREA_MAX];
            // Fills all 50 slots. Where a caller array is null or shorter, a zeroed struct stands
            // in, and entries past index 49 are dropped. Example: a 3-entry areaLayout gives
            // copies at indices 0–2 and zero layouts at 3–49.
            for (int i = 0; i < AREA_MAX; i++)
            {
                FD9_AreaLayout layout = (chartCoordinate.areaLayout != null && i < chartCoordinate.areaLayout.Length) ? chartCoordinate.areaLayout[i] : new FD9_AreaLayout();
                pChartCoordinate.areaLayout[i] = new FD9_AreaLayoutClass { row = layout.row, column = layout.column, patchCount = layout.patchCount };
                FD9_AreaCoordinate area = (chartCoordinate.areaCoordinate != null && i < chartCoordinate.areaCoordinate.Length) ? chartCoordinate.areaCoordinate[i] : new FD9_AreaCoordinate();
                pChartCoordinate.areaCoordinate[i] = new FD9_AreaCoordinateClass { leftTopX = area.leftTopX, leftTopY = area.leftTopY, patchWidth = area.patchWidth, patchHeight = area.patchHeight, patchGapWidth = area.patchGapWidth, patchGapHeight = area.patchGapHeight };
                // clipRects is a struct field, so reading its rect cannot hit a missing object.
                // Only a null rect array triggers the zero fallback.
                FD9_Rect rect = (chartCoordinate.clipRects.rect != null && i < chartCoordinate.clipRects.rect.Length) ? chartCoordinate.clipRects.rect[i] : new FD9_Rect();
                pChartCoordinate.clipRects.rect[i] = new FD9_RectClass { leftTopX = rect.leftTopX, leftTopY = rect.leftTopY, rightTopX = rect.rightTopX, rightTopY = rect.rightTopY, leftBottomX = rect.leftBottomX, leftBottomY = rect.leftBottomY, rightBottomX = rect.rightBottomX, rightBottomY = rect.rightBottomY };
            }
            // The fresh class image keeps its CIS_DEPTH default of 8, since only width, height and
            // pixels are copied from the caller.
            pChartCoordinate.clipImage = new FD9_ImageClass();
            pChartCoordinate.clipImage.width = chartCoordinate.clipImage.width;
            pChartCoordinate.clipImage.height = chartCoordinate.clipImage.height;
            // A null caller buffer becomes an empty array rather than null.
            pChartCoordinate.clipImage.pImage = chartCoordinate.clipImage.pImage ?? new byte[0];
            FD9_PatchColorsClass pPatchColors = new FD9_PatchColorsClass();
            pPatchColors.colorType = patchColors.colorType;
            pPatchColors.patchCount = patchColors.patchCount;
            pPatchColors.patches = new PatchColorClass();
            // Only the single PatchColor held by the struct is copied. A null colour array becomes
            // four zeros, and a non-null one is passed on as the same reference.
            pPatchColors.patches.area = patchColors.patches.area;
            pPatchColors.patches.row = patchColors.patches.row;
            pPatchColors.patches.column = patchColors.patches.column;
            pPatchColors.patches.color = patchColors.patches.color ?? new float[PatchColorClass.PATCH_COLOR_LEN];
            uint row = 0;
            uint column = 0;
            // Both class objects go by pointer, and row and column start at 0 as in the other
            // overload.
            KmResult result = FD9_StartPatchRecognition(&mode, pChartCoordinate, pPatchColors, &row, &column);
            return result;
        }

        /// <summary>
        /// Empty strings for every line make all three screen arguments null.
        /// </summary>
        protected KmResult RegisterDisplayImage()
        {
            return this.RegisterDisplayImage(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// A screen gets a display block only when at least one of its two lines is non-empty;
        /// otherwise null goes to native for that screen. Within a non-empty pair, both strings
        /// must be non-null and at most 26 characters long. ToCharArray is called on each, and
        /// CopyTo throws if the text is longer than the padded buffer.
        /// </summary>
        protected KmResult RegisterDisplayImage(string insertPaperMessage1, string insertPaperMessage2, string insertPaperOKMessage1, string insertPaperOKMessage2, string measureMessage1, string measureMessage2)
        {
            FD9_DisplayImageClass pInsertPaper = null;
            // IsNullOrEmpty treats null and "" alike, so (null, null) and ("", "") both leave this
            // screen null. Example: ("Insert", "") builds a block whose message1 holds the six
            // letters followed by 20 spaces and whose message2 is 26 spaces.
            if (!string.IsNullOrEmpty(insertPaperMessage1) || !string.IsNullOrEmpty(insertPaperMessage2))
            {
                pInsertPaper = new FD9_DisplayImageClass();
                // The image part is a default class instance: width and height 0, depth 8 and an
                // empty pixel array.
                pInsertPaper.data = new FD9_ImageClass();
                // Padding to MESSAGE_LEN (26) gives each buffer exactly its ByValArray size. A
                // 10-character message fills the first 10 slots and leaves 16 spaces.
                pInsertPaper.message1 = "                          ".ToCharArray();
                pInsertPaper.message2 = "                          ".ToCharArray();
                insertPaperMessage1.ToCharArray().CopyTo(pInsertPaper.message1, 0);
                insertPaperMessage2.ToCharArray().CopyTo(pInsertPaper.message2, 0);
            }
            FD9_DisplayImageClass pInsertPaperOK = null;
            // Follows the same rule as the insert-paper screen: either non-empty line creates the
            // block.
            if (!string.IsNullOrEmpty(insertPaperOKMessage1) || !string.IsNullOrEmpty(insertPaperOKMessage2))
            {
                pInsertPaperOK = new FD9_DisplayImageClass();
                pInsertPaperOK.data = new FD9_ImageClass();
                pInsertPaperOK.message1 = "                          ".ToCharArray();
                pInsertPaperOK.message2 = "                          ".ToCharArray();
                insertPaperOKMessage1.ToCharArray().CopyTo(pInsertPaperOK.message1, 0);
                insertPaperOKMessage2.ToCharArray().CopyTo(pInsertPaperOK.message2, 0);
            }
            FD9_DisplayImageClass pMeasure = null;
            if (!string.IsNullOrEmpty(measureMessage1) || !string.IsNullOrEmpty(measureMessage2))
            {
                pMeasure = new FD9_DisplayImageClass();
                pMeasure.data = new FD9_ImageClass();
                pMeasure.message1 = "                          ".ToCharArray();
                pMeasure.message2 = "                          ".ToCharArray();
                measureMessage1.ToCharArray().CopyTo(pMeasure.message1, 0);
                measureMessage2.ToCharArray().CopyTo(pMeasure.message2, 0);
            }
            // Null screens travel as null pointers, and each screen's presence is decided
            // independently of the others.
            KmResult result = FD9_RegisterDisplayImage(pInsertPaper, pInsertPaperOK, pMeasure);
            return result;
        }

        /// <summary>
        /// First of two steps. This call passes an empty image only to learn the image size, which
        /// the caller then hands to GetCaptureResultWithImage.
        /// </summary>
        protected KmResult GetCaptureResultForImageSize(out uint imageSize)
        {
            imageSize = 0;
            FD9_eBarcodeResult pBarcodeFound = 0;
            FD9_BarcodeData pBarcodeData = new FD9_BarcodeData();
            FD9_Image pCaptureImage = new FD9_Image();
            // The default FD9_Image has zero sizes and a null pImage. The barcode flag and data
            // are discarded and only imageSize is kept, which stays 0 on any non-Success result.
            return this.GetCaptureResult(out pBarcodeFound, ref pBarcodeData, out imageSize, ref pCaptureImage);
        }

        /// <summary>
        /// imageSize sets the length of the pixel buffer given to native. The size reported by this
        /// second call is discarded.
        /// </summary>
        protected KmResult GetCaptureResultWithImage(out FD9_eBarcodeResult barcodeFound, out FD9_BarcodeData barcodeData, uint imageSize, out FD9_Image pCaptureImage)
        {
            barcodeData = new FD9_BarcodeData();
            pCaptureImage = new FD9_Image();
            // Example: if the first step reported 4096, a 4096-byte array is placed in pImage
            // here.
            pCaptureImage.pImage = new byte[imageSize];
            uint capturedImageSize;
            return this.GetCaptureResult(out barcodeFound, ref barcodeData, out capturedImageSize, ref pCaptureImage);
        }

        /// <summary>
        /// The outs default to BARCODE_DATA_ERROR and 0 and are replaced only on Success, so a
        /// failed call never reports a found barcode.
        /// </summary>
        private unsafe KmResult GetCaptureResult(out FD9_eBarcodeResult barcodeFound, ref FD9_BarcodeData barcodeData, out uint imageSize, ref FD9_Image pCaptureImage)
        {
            imageSize = 0;
            barcodeFound = FD9_eBarcodeResult.BARCODE_DATA_ERROR;
            FD9_eBarcodeResult barcodeResult = 0;
            uint capturedImageSize = 0;
            // barcodeData and pCaptureImage go by ref, so the marshaller copies them back whatever
            // the result. Only the two outs wait until Success is known.
            KmResult callResult = FD9_GetCaptureResult(&barcodeResult, ref barcodeData, &capturedImageSize, ref pCaptureImage);
            if (callResult != KmResult.Success)
            {
                return callResult;
            }
            // Reached only on Success: both outs take the values native wrote into the locals.
            imageSize = capturedImageSize;
            barcodeFound = barcodeResult;
            return callResult;
        }

        protected KmResult StopMeasurement()
        {
            // Passes the native result straight through and changes no state in this class.
            KmResult result = FD9_StopMeasurement();
            return result;
        }

        protected KmResult StartCapture()
        {
            KmResult result = FD9_StartCapture();
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        protected KmResult GetStatus(out FD9_Status status)
        {
            // Starts zeroed and goes by ref, so afterwards it holds whatever native left there,
            // even when the result is not Success.
            status = new FD9_Status();
            KmResult result = FD9_GetStatus(ref status);
            return result;
        }

        protected KmResult ExitMeasurement()
        {
            // Two empty lines give viewResult 0 and two buffers of 26 spaces.
            return this.ExitMeasurement(string.Empty, string.Empty);
        }

        /// <summary>
        /// viewResult is 1 when either line has text and 0 when both are null or empty. Both
        /// strings must still be non-null and at most 26 characters long, because they are copied
        /// into the padded buffers in every case.
        /// </summary>
        protected unsafe KmResult ExitMeasurement(string message1, string message2)
        {
            // Example: ("OK", "") keeps viewResult at 1. message1 then holds 'O','K' and 24
            // spaces, and message2 holds 26 spaces.
            uint viewResult = 1;
            if (string.IsNullOrEmpty(message1) && string.IsNullOrEmpty(message2))
            {
                viewResult = 0;
            }
            FD9_DisplayImageClass pResultImage = new FD9_DisplayImageClass();
            pResultImage.message1 = "                          ".ToCharArray();
            pResultImage.message2 = "                          ".ToCharArray();
            message1.ToCharArray().CopyTo(pResultImage.message1, 0);
            message2.ToCharArray().CopyTo(pResultImage.message2, 0);
            // The result image has zero width, height and depth and no pixels, so only the two
            // text lines carry content.
            pResultImage.data = new FD9_ImageClass();
            pResultImage.data.depth = 0;
            pResultImage.data.height = 0;
            pResultImage.data.width = 0;
            pResultImage.data.pImage = new byte[0];
            // viewResult goes by pointer to a local. The result image is a class, so it goes as a
            // pointer to its layout.
            KmResult result = FD9_ExitMeasurement(&viewResult, pResultImage);
            return result;
        }

        /// <summary>
        /// Asks for at most five devices and copies only the first into data. When the list is
        /// empty, data keeps whatever the caller passed, so a Success return alone does not show
        /// that a device was found.
        /// </summary>
        protected unsafe KmResult GetDevice(ref FD9_DeviceData data)
        {
            uint deviceCount = 0;
            // Sizes the array and is sent by pointer as the list's capacity.
            uint length = 5;
            FD9_DeviceData[] devices = new FD9_DeviceData[length];
            for (int i = 0; i < devices.Length; i++)
            {
                devices[i] = new FD9_DeviceData();
                // Each field array is sized to its ByValArray length: SERIAL_LEN (8) and
                // TARGET_LEN (32).
                devices[i].serialNumber = "        ".ToCharArray();
                devices[i].target = "                                ".ToCharArray();
            }
            // devices is marshalled in and out, so entries native fills appear in the managed
            // array. deviceCount is read only to decide whether devices[0] is copied.
            KmResult result = FD9_GetDeviceList(devices, &deviceCount, &length);
            if (result != KmResult.Success)
            {
                return result;
            }
            if (deviceCount != 0)
            {
                // Assigning the struct copies its fields, but the target and serialNumber arrays
                // are shared with the local array element. Example: a count of 2 still copies
                // devices[0] only.
                data = devices[0];
            }
            return result;
        }

        /// <summary>
        /// If the first attempt reports DisconnectionStateError, the session is disconnected and
        /// the connect is tried exactly once more. The disconnect result is overwritten, so only
        /// the second connect's result reaches the caller.
        /// </summary>
        protected KmResult Connect(FD9_ConnectDeviceData connectionData)
        {
            // DisconnectionStateError is 1102 in KmResult. Any other result, Success or not, is
            // returned at once.
            KmResult result = FD9_Connect(connectionData, this._applicationName);
            if (result == KmResult.DisconnectionStateError)
            {
                result = FD9_Disconnect();
                // This is the second and last attempt, and no further retry follows whatever it
                // returns.
                result = FD9_Connect(connectionData, this._applicationName);
            }
            return result;
        }

        protected KmResult Disconnect()
        {
            KmResult result = FD9_Disconnect();
            return result;
        }

        /// <summary>
        /// Sizes every array field to its ByValArray length before the call: 16 characters for the
        /// name and four bytes for each address.
        /// </summary>
        protected KmResult GetNetworkSettings(ref FD9_NetworkData networkData)
        {
            // Each address array gets IPADDRESS_LEN (4) bytes and the name gets 16 spaces, so the
            // struct matches its inline layout on the way in.
            networkData.defaultGateway = new byte[FD9_NetworkData.IPADDRESS_LEN];
            networkData.ipAddress = new byte[FD9_NetworkData.IPADDRESS_LEN];
            // Reset to 0 so that a value already in the caller's struct is not sent in.
            networkData.ipAddressSetting = 0;
            networkData.subnetMask = new byte[FD9_NetworkData.IPADDRESS_LEN];
            networkData.networkName = "                ".ToCharArray();
            // By ref: on return the struct holds what the marshaller copied back, whatever the
            // result.
            KmResult result = FD9_GetNetworkSetting(ref networkData);
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// Pre-sizes each array field to its ByValArray length: product code 4, serial 8, MAC 6 and
        /// product name 32.
        /// </summary>
        protected KmResult GetSystemInfo(ref FD9_SystemInfo info)
        {
            info.factoryCalibrationDate = new FD9_Date();
            info.firmwareVersion = new FD9_Version();
            info.firstMeasurementDate = new FD9_Date();
            // The literal 6 equals MACADDRESS_LEN.
            info.macAddress = new byte[6];
            info.productCode = "    ".ToCharArray();
            info.productName = "                                ".ToCharArray();
            info.sdkVersion = new FD9_Version();
            info.serialNumber = "        ".ToCharArray();
            // info is ref, so the caller's struct is updated in place by the marshaller.
            KmResult result = FD9_GetSystemInfo(ref info);
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// Allocates all JOB_MAX (100) entries, with name and application ID buffers padded to 16
        /// and 20 characters to match their SizeConst.
        /// </summary>
        protected KmResult GetJobList(out FD9_JobList joblist)
        {
            joblist = new FD9_JobList();
            // The literal 100 equals JOB_MAX. Element structs start zeroed, so only their char
            // arrays need allocating.
            joblist.dataList = new FD9_JobData[100];
            for (int i = 0; i < 100; i++)
            {
                // 16 and 20 spaces match JOB_NAME and JOB_APPID.
                joblist.dataList[i].jobChartName = "                ".ToCharArray();
                joblist.dataList[i].applicationID = "                    ".ToCharArray();
            }
            // The whole 100-entry list goes to native and comes back by ref. itemCount starts at 0
            // from the fresh struct.
            KmResult result = FD9_GetJobList(ref joblist);
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        protected unsafe void StartPreMeasurement()
        {
            // preMeasureType, row and column all go by pointer with the value 0.
            uint preMeasureType = 0;
            uint row = 0;
            uint column = 0;
            FD9_StartPreMeasurement(&preMeasureType, &row, &column);
        }

        protected unsafe KmResult StartMeasurement2(FD9_eResolution resolutionMode, uint notify)
        {
            // Example: RESOLUTION_2X2 sends 2 through the pointer. RESOLUTION_NORMAL sends 1, the
            // same as RESOLUTION_1X1.
            KmResult result = FD9_StartMeasurement2(&resolutionMode, &notify);
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        protected unsafe KmResult GetMeasurePoint(uint count)
        {
            // count sizes the array and then goes by address as its capacity, so a count of 0
            // gives an empty array.
            FD9_PatchMeasurePoint[] pMeasurePoint = new FD9_PatchMeasurePoint[count];
            KmResult result = FD9_GetMeasurePoint(pMeasurePoint, &count);
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// Both outs start at defaults and take native values only on Success.
        /// </summary>
        protected unsafe KmResult GetPatchRecognitionResult2(out uint reliablity, out FD9_ChartCoordinate currentCoordinate)
        {
            currentCoordinate = new FD9_ChartCoordinate();
            reliablity = 0;
            uint pReliablity = 0;
            FD9_ChartCoordinate pChartCoordinate = new FD9_ChartCoordinate();
            FD9_ChartLayout pChartLayout = new FD9_ChartLayout();
            KmResult result = FD9_GetPatchRecognitionResult2(&pReliablity, ref pChartLayout, ref pChartCoordinate);
            if (result != KmResult.Success)
            {
                return result;
            }
            // Example: a Success with reliability 85 stores 85 and a copy of the coordinate
            // struct, whose arrays are shared with the local.
            reliablity = pReliablity;
            currentCoordinate = pChartCoordinate;
            return result;
        }

        /// <summary>
        /// Every fixed array is allocated at its declared size: 50 areas, layouts and rectangles,
        /// and VENDOR_AREA_SIZE (512) characters for uniqueData.
        /// </summary>
        protected unsafe KmResult GetPatchRecogResult()
        {
            uint pBarcodeFlag = 0;
            FD9_BarcodeData pBarcode = new FD9_BarcodeData();
            // Buffer lengths 4, 16 and 4 match DEVICENAME_LEN, JOBNAME_LEN and VENDORID_LEN.
            pBarcode.deviceName = "    ".ToCharArray();
            pBarcode.jobName = "                ".ToCharArray();
            // Builds the 512-space buffer for VENDOR_AREA_SIZE without a long literal.
            pBarcode.uniqueData = new string(' ', 512).ToCharArray();
            pBarcode.vendorID = "    ".ToCharArray();
            // A new array of structs is zeroed on creation, so this one needs no fill loop.
            pBarcode.areaLayout = new FD9_AreaLayout[AREA_MAX];
            FD9_ChartLayout pChartLayout = new FD9_ChartLayout();
            pChartLayout.areaLayout = new FD9_AreaLayout[AREA_MAX];
            for (int i = 0; i < AREA_MAX; i++)
            {
                pChartLayout.areaLayout[i] = new FD9_AreaLayout();
            }
            FD9_ChartCoordinate pChartCoordinate = new FD9_ChartCoordinate();
            pChartCoordinate.areaCoordinate = new FD9_AreaCoordinate[AREA_MAX];
            for (int j = 0; j < AREA_MAX; j++)
            {
                pChartCoordinate.areaCoordinate[j] = new FD9_AreaCoordinate();
            }
            pChartCoordinate.areaLayout = new FD9_AreaLayout[AREA_MAX];
            for (int k = 0; k < AREA_MAX; k++)
            {
                pChartCoordinate.areaLayout[k] = new FD9_AreaLayout();
            }
            pChartCoordinate.clipImage = new FD9_Image();
            pChartCoordinate.clipImage.pImage = new byte[0];
            pChartCoordinate.clipRects = new FD9_ClipRects();
            pChartCoordinate.clipRects.rect = new FD9_Rect[AREA_MAX];
            for (int m = 0; m < AREA_MAX; m++)
            {
                pChartCoordinate.clipRects.rect[m] = new FD9_Rect();
            }
            // All three structures go by ref, so the marshaller copies them back after the call.
            KmResult result = FD9_GetPatchRecogResult(&pBarcodeFlag, ref pBarcode, ref pChartLayout, ref pChartCoordinate);
            if (result != KmResult.Success)
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// The class forms of the native structures are reference types, so P/Invoke passes them as
        /// pointers and null is a valid argument. The struct forms are passed with ref.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_DisplayImageClass
        {
            /// <summary>
            /// 320 pixels across. LCD_HEIGHT 0x160 is 352 rows, and LCD_DEPTH 0x10 is 16 bits per
            /// pixel.
            /// </summary>
            public const int LCD_WIDTH = 320;
            public const int LCD_HEIGHT = 0x160;
            public const int LCD_DEPTH = 0x10;
            /// <summary>
            /// LCD_SIZE is 320 × 352 pixels × 2 bytes at 16-bit depth, which is 225,280 bytes.
            /// </summary>
            public const int LCD_SIZE = 0x37000;
            /// <summary>
            /// 0x1a is 26, the length of every padded message literal in this class.
            /// </summary>
            public const int MESSAGE_LEN = 0x1a;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=MESSAGE_LEN)]
            public char[] message1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=MESSAGE_LEN)]
            public char[] message2;
            public FD9_ImageClass data;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_ImageClass
        {
            /// <summary>
            /// 0xe36 is 3,638 pixels across and 0x4a38 is 19,000 rows, the two factors of
            /// CIS_MAXSIZE.
            /// </summary>
            public const int CIS_WIDTH = 0xe36;
            public const int CIS_MAXHEIGHT = 0x4a38;
            public const int CIS_DEPTH = 8;
            /// <summary>
            /// CIS_MAXSIZE is CIS_WIDTH × CIS_MAXHEIGHT, 3,638 × 19,000 = 69,122,000 bytes, at one
            /// byte per pixel for depth 8.
            /// </summary>
            public const int CIS_MAXSIZE = 0x41eb7d0;
            public uint width;
            public uint height;
            /// <summary>
            /// Defaults to CIS_DEPTH.
            /// </summary>
            public uint depth = CIS_DEPTH;
            /// <summary>
            /// LPArray sends pImage as a pointer to the array data.
            /// </summary>
            [MarshalAs(UnmanagedType.LPArray)]
            public byte[] pImage = new byte[0];
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_ConnectDeviceData
        {
            /// <summary>
            /// 0x20 is 32. These lengths equal those of FD9_DeviceData, so its arrays can be taken
            /// over unchanged.
            /// </summary>
            public const int TARGET_LEN = 0x20;
            public const int SERIAL_LEN = 8;
            /// <summary>
            /// Stays 1 when built with the parameterless constructor.
            /// </summary>
            public uint connectionState = 1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=TARGET_LEN)]
            public char[] target;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=SERIAL_LEN)]
            public char[] serialNumber;

            /// <summary>
            /// Leaves target and serialNumber null and connectionState at 1.
            /// </summary>
            public FD9_ConnectDeviceData()
            {
            }

            /// <summary>
            /// Copies the array references, not the characters, so the new object shares target and
            /// serialNumber with the source.
            /// </summary>
            public FD9_ConnectDeviceData(FD9_DeviceData data)
            {
                this.connectionState = data.connectionState;
                this.target = data.target;
                this.serialNumber = data.serialNumber;
            }
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_AreaLayoutClass
        {
            public uint row;
            public uint column;
            public uint patchCount;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_AreaCoordinateClass
        {
            public uint leftTopX;
            public uint leftTopY;
            public uint patchWidth;
            public uint patchHeight;
            public uint patchGapWidth;
            public uint patchGapHeight;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_RectClass
        {
            public uint leftTopX;
            public uint leftTopY;
            public uint rightTopX;
            public uint rightTopY;
            public uint leftBottomX;
            public uint leftBottomY;
            public uint rightBottomX;
            public uint rightBottomY;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_ClipRectsClass
        {
            /// <summary>
            /// A count sent beside an array that always has 50 slots.
            /// </summary>
            public uint rectCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_RectClass[] rect;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_ChartCoordinateClass
        {
            /// <summary>
            /// Same field order as FD9_ChartCoordinate, which lets StartPatchRecognition copy one
            /// into the other field by field.
            /// </summary>
            public uint sheetWidth;
            public uint sheetHeight;
            public uint allAreaCount;
            public uint allPatchCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_AreaLayoutClass[] areaLayout;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_AreaCoordinateClass[] areaCoordinate;
            public uint clipEnable;
            public FD9_ClipRectsClass clipRects;
            public FD9_ImageClass clipImage;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class PatchColorClass
        {
            /// <summary>
            /// color always has four slots, the CMYK length; RGB_COLOR_LEN is 3.
            /// </summary>
            public const int PATCH_COLOR_LEN = 4;
            public const int CMYK_COLOR_LEN = 4;
            public const int RGB_COLOR_LEN = 3;
            public uint area;
            public uint row;
            public uint column;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=PATCH_COLOR_LEN)]
            public float[] color;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_PatchColorsClass
        {
            /// <summary>
            /// ColorType has int as its underlying type, so this field marshals as four bytes.
            /// </summary>
            public ColorType colorType;
            public uint patchCount;
            public PatchColorClass patches;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_PatchPositionClass
        {
            public int area;
            public int row;
            public int column;

            /// <summary>
            /// Copies the three signed components so that a position struct can be passed as a
            /// pointer.
            /// </summary>
            public FD9_PatchPositionClass(FD9_PatchPosition pos)
            {
                this.area = pos.area;
                this.row = pos.row;
                this.column = pos.column;
            }
        }
        /// <summary>
        /// data is expected to hold USERILL_LEN (97) floats to match its SizeConst.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class FD9_UserIlluminantClass
        {
            public const int USERILL_LEN = 0x61;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=USERILL_LEN)]
            public float[] data;
        }

        /// <summary>
        /// TYPE_CMYK is 0 and TYPE_RGB is 1.
        /// </summary>
        public enum ColorType
        {
            TYPE_CMYK,
            TYPE_RGB
        }

        public struct FD9_AreaCoordinate
        {
            public uint leftTopX;
            public uint leftTopY;
            public uint patchWidth;
            public uint patchHeight;
            public uint patchGapWidth;
            public uint patchGapHeight;
        }

        public struct FD9_AreaLayout
        {
            public uint row;
            public uint column;
            public uint patchCount;
        }

        /// <summary>
        /// Inline arrays here hold 4, 4 and 16 characters, 50 area layouts and 512 characters.
        /// GetPatchRecogResult sizes each one before the call.
        /// </summary>
        public struct FD9_BarcodeData
        {
            public const int DEVICENAME_LEN = 4;
            public const int VENDORID_LEN = 4;
            public const int JOBNAME_LEN = 0x10;
            public const int KM_AREA_SIZE = 0x48;
            public const int VENDOR_AREA_SIZE = 0x200;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=DEVICENAME_LEN)]
            public char[] deviceName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=VENDORID_LEN)]
            public char[] vendorID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=JOBNAME_LEN)]
            public char[] jobName;
            public uint chartSheets;
            public uint chartCurrentSheet;
            public uint allPatchCount;
            public uint allAreaCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_AreaLayout[] areaLayout;
            public uint measCondition;
            public uint illuminant;
            public uint observer;
            public uint dataKind;
            public uint formatKind;
            /// <summary>
            /// 0x200 is VENDOR_AREA_SIZE written as a literal.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x200)]
            public char[] uniqueData;
        }

        /// <summary>
        /// Struct twin of FD9_ChartCoordinateClass. It is returned by ref from the recognition
        /// imports and is the caller's input to StartPatchRecognition.
        /// </summary>
        public struct FD9_ChartCoordinate
        {
            public uint sheetWidth;
            public uint sheetHeight;
            public uint allAreaCount;
            public uint allPatchCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_AreaLayout[] areaLayout;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_AreaCoordinate[] areaCoordinate;
            public uint clipEnable;
            public FD9_ClipRects clipRects;
            public FD9_Image clipImage;
        }

        /// <summary>
        /// Passed by ref to both patch-recognition result imports.
        /// </summary>
        public struct FD9_ChartLayout
        {
            public uint allPatchCount;
            public uint allAreaCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_AreaLayout[] areaLayout;
        }

        public struct FD9_ClipRects
        {
            public uint rectCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AREA_MAX)]
            public FD9_Rect[] rect;
        }

        public struct FD9_Date
        {
            public uint year;
            public uint month;
            public uint day;
        }

        /// <summary>
        /// Filled by FD9_GetDeviceList and accepted by the FD9_ConnectDeviceData copy constructor.
        /// </summary>
        public struct FD9_DeviceData
        {
            public const int TARGET_LEN = 0x20;
            public const int SERIAL_LEN = 8;
            public uint connectionState;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=TARGET_LEN)]
            public char[] target;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=SERIAL_LEN)]
            public char[] serialNumber;
        }

        /// <summary>
        /// Struct twin of FD9_DisplayImageClass, used as the by-value argument of FD9_RegisterJob.
        /// </summary>
        public struct FD9_DisplayImage
        {
            public const int LCD_WIDTH = 320;
            public const int LCD_HEIGHT = 0x160;
            public const int LCD_DEPTH = 0x10;
            public const int LCD_SIZE = 0x37000;
            public const int MESSAGE_LEN = 0x1a;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=MESSAGE_LEN)]
            public char[] message1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=MESSAGE_LEN)]
            public char[] message2;
            public FD9_Image data;
        }

        public struct FD9_Image
        {
            public const int CIS_WIDTH = 0xe36;
            public const int CIS_DEPTH = 8;
            public const int CIS_MAXHEIGHT = 0x4a38;
            public const int CIS_MAXSIZE = 0x41eb7d0;
            public uint width;
            public uint height;
            public uint depth;
            /// <summary>
            /// Only one byte sits inline here, so this layout differs from FD9_ImageClass, which
            /// marshals pImage as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
            public byte[] pImage;
        }

        public struct FD9_JobData
        {
            /// <summary>
            /// 0x10 is 16 characters, the padded job-name length used in GetJobList.
            /// </summary>
            public const int JOB_NAME = 0x10;
            public const int JOB_APPID = 20;
            public const int JOB_CHARTMAX = 10;
            public uint kind;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=JOB_APPID)]
            public char[] applicationID;
            public uint jobID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=JOB_NAME)]
            public char[] jobChartName;
            public uint jobSheets;
        }

        /// <summary>
        /// 100 entries, matching JOB_MAX and the dataList SizeConst.
        /// </summary>
        public struct FD9_JobList
        {
            public const int JOB_MAX = 100;
            public uint itemCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=JOB_MAX)]
            public FD9_JobData[] dataList;

            /// <summary>
            /// Values run from KIND_USB at 0 to KIND_JOB_ACTIVE at 5.
            /// </summary>
            public enum FD9_JobDataKind
            {
                KIND_USB,
                KIND_USB_ACTIVE,
                KIND_ETHER,
                KIND_ETHER_ACTIVE,
                KIND_JOB,
                KIND_JOB_ACTIVE
            }
        }

        public struct FD9_NetworkData
        {
            /// <summary>
            /// 0x10 is 16, the length of the padded name in GetNetworkSettings.
            /// </summary>
            public const int NETWORKNAME_LEN = 0x10;
            public const int IPADDRESS_LEN = 4;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=NETWORKNAME_LEN)]
            public char[] networkName;
            public uint ipAddressSetting;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=IPADDRESS_LEN)]
            public byte[] ipAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=IPADDRESS_LEN)]
            public byte[] subnetMask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=IPADDRESS_LEN)]
            public byte[] defaultGateway;
        }

        public struct FD9_PatchColors
        {
            public ColorType colorType;
            public uint patchCount;
            /// <summary>
            /// Holds a single PatchColor inline.
            /// </summary>
            public PatchColor patches;
        }

        public struct FD9_PatchMeasurePoint
        {
            public uint pointX;
            public uint pointY;
            public uint area;
            public uint row;
            public uint column;
        }

        /// <summary>
        /// Signed components, unlike the unsigned area, row and column of FD9_PatchMeasurePoint.
        /// </summary>
        public struct FD9_PatchPosition
        {
            public int area;
            public int row;
            public int column;
        }

        public struct FD9_Rect
        {
            public uint leftTopX;
            public uint leftTopY;
            public uint rightTopX;
            public uint rightTopY;
            public uint leftBottomX;
            public uint leftBottomY;
            public uint rightBottomX;
            public uint rightBottomY;
        }

        public struct FD9_Status
        {
            public uint level;
            public uint jobID;
            public uint currentPageNumber;
            public uint connectionStatus;
            /// <summary>
            /// An int-sized enum. A native value with no matching member is still stored, and
            /// ToString then prints the number.
            /// </summary>
            public FD9_eSDKStatus sdkStatus;
            public uint autoFeedUnit;
            public uint startupWarningFlag;
            public uint measuredCounts;
        }

        public struct FD9_SystemInfo
        {
            public const int PRODUCTCODE_LEN = 4;
            public const int PRODUCTNAME_LEN = 0x20;
            public const int SERIALNO_LEN = 8;
            public const int MACADDRESS_LEN = 6;
            /// <summary>
            /// Two version structs lead the layout, followed by the inline arrays and the dates in
            /// declared order.
            /// </summary>
            public FD9_Version sdkVersion;
            public FD9_Version firmwareVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=PRODUCTCODE_LEN)]
            public char[] productCode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=SERIALNO_LEN)]
            public char[] serialNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=MACADDRESS_LEN)]
            public byte[] macAddress;
            public FD9_Date factoryCalibrationDate;
            public FD9_Date firstMeasurementDate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=PRODUCTNAME_LEN)]
            public char[] productName;
        }

        public struct FD9_Version
        {
            public uint major;
            public uint minor;
            public uint subminor;
        }

        /// <summary>
        /// BARCODE_FOUND is 0, the value any zeroed field or local of this type holds.
        /// </summary>
        public enum FD9_eBarcodeResult
        {
            BARCODE_FOUND,
            BARCODE_NOTFOUND,
            BARCODE_DATA_ERROR,
            BARCODE_ERROR_B,
            BARCODE_ERROR_C
        }

        /// <summary>
        /// OPTION_DATATYPE_MAX is 14, the same value as OPTION_DATATYPE_HLAB, not one past it. A
        /// loop running while the value is below MAX never reaches HLAB.
        /// </summary>
        public enum FD9_eColorSpace
        {
            OPTION_DATATYPE_LAB,
            OPTION_DATATYPE_LCH,
            OPTION_DATATYPE_XYZ,
            OPTION_DATATYPE_STATUS_T,
            OPTION_DATATYPE_STATUS_E,
            OPTION_DATATYPE_STATUS_A,
            OPTION_DATATYPE_STATUS_I,
            OPTION_DATATYPE_STATUS_DIN,
            OPTION_DATATYPE_WITINT,
            OPTION_DATATYPE_BRIGHTNESS,
            OPTION_DATATYPE_FLUOR,
            OPTION_DATATYPE_SPC,
            OPTION_DATATYPE_PRERAD,
            OPTION_DATATYPE_XYY,
            OPTION_DATATYPE_HLAB,
            OPTION_DATATYPE_MAX=14
        }

        /// <summary>
        /// OPTION_ILLUMINANT_MAX equals OPTION_ILLUMINANT_UVCUT (15), the last real value.
        /// </summary>
        public enum FD9_eIlluminant
        {
            OPTION_ILLUMINANT_A,
            OPTION_ILLUMINANT_C,
            OPTION_ILLUMINANT_D50,
            OPTION_ILLUMINANT_D65,
            OPTION_ILLUMINANT_ID50,
            OPTION_ILLUMINANT_ID65,
            OPTION_ILLUMINANT_F2,
            OPTION_ILLUMINANT_F6,
            OPTION_ILLUMINANT_F7,
            OPTION_ILLUMINANT_F8,
            OPTION_ILLUMINANT_F9,
            OPTION_ILLUMINANT_F10,
            OPTION_ILLUMINANT_F11,
            OPTION_ILLUMINANT_F12,
            OPTION_ILLUMINANT_USER,
            OPTION_ILLUMINANT_UVCUT,
            OPTION_ILLUMINANT_MAX=15
        }

        /// <summary>
        /// Each value is the number of floats GetData allocates for that data kind. For example,
        /// DATALEN_SPC gives 36 floats and DATALEN_PRERAD gives 152. DATALEN_COLOR and
        /// DATALEN_INDEX_FLOUR are both 3 and so are the same member.
        /// </summary>
        public enum FD9_eLength
        {
            DATALEN_COLOR=3,
            DATALEN_DENSITY=4,
            DATALEN_INDEX_WIT=2,
            DATALEN_INDEX_BRIGHTNESS=1,
            DATALEN_INDEX_FLOUR=3,
            DATALEN_SPC=0x24,
            DATALEN_PRERAD=0x98
        }

        /// <summary>
        /// OPTION_OBS_MAX equals OPTION_OBS_10 (1).
        /// </summary>
        public enum FD9_eObserver
        {
            OPTION_OBS_2,
            OPTION_OBS_10,
            OPTION_OBS_MAX=1
        }

        /// <summary>
        /// OPTION_TYPE_MAX equals OPTION_TYPE_DATATYPE (3).
        /// </summary>
        public enum FD9_eOptionType
        {
            OPTION_TYPE_ILLUMINANT,
            OPTION_TYPE_OBSILLUMINANT,
            OPTION_TYPE_OBSERVER,
            OPTION_TYPE_DATATYPE,
            OPTION_TYPE_MAX=3
        }

        /// <summary>
        /// RECOG_AUTO is 0, so a zeroed mode selects it.
        /// </summary>
        public enum FD9_eRecogMode
        {
            RECOG_AUTO,
            RECOG_DEFINITION,
            RECOG_COORDINATE,
            RECOG_MATRIX
        }

        /// <summary>
        /// RESOLUTION_NORMAL has the same value as RESOLUTION_1X1, and RESOLUTION_MAX the same as
        /// RESOLUTION_4X4, so once stored they cannot be told apart.
        /// </summary>
        public enum FD9_eResolution
        {
            RESOLUTION_AUTO,
            RESOLUTION_1X1,
            RESOLUTION_2X2,
            RESOLUTION_3X3,
            RESOLUTION_4X4,
            RESOLUTION_NORMAL=1,
            RESOLUTION_MAX=4
        }

        /// <summary>
        /// Several names share a value with an earlier member. SDK_WAIT equals SDK_WAIT_AUTHORITY
        /// (1), SDK_WAIT_SHEET equals SDK_WAIT_FEED_COMPLETION (3), SDK_RUN_PREMEASURE equals
        /// SDK_RUN_CAPTURE (4), and SDK_WAIT_PREMEASURE_COMPLETION equals
        /// SDK_WAIT_PATCHRECOG_COMPLETION (7). A switch cannot list both names of such a pair, and
        /// ToString may print either one. Error states are grouped at 101–103, 201–206 and 301.
        /// </summary>
        public enum FD9_eSDKStatus
        {
            SDK_WAIT_NO_AUTHORITY,
            SDK_WAIT_AUTHORITY,
            SDK_RUN_FEED,
            SDK_WAIT_FEED_COMPLETION,
            SDK_RUN_CAPTURE,
            SDK_WAIT_CAPTURE_COMPLETION,
            SDK_RUN_PATCHRECOG,
            SDK_WAIT_PATCHRECOG_COMPLETION,
            SDK_RUN_MEASURE,
            SDK_WAIT_MEASURE_COMPLETION,
            SDK_WAIT_CANCEL_COMPLETION,
            SDK_NOTYFY_PATCHCOUNT,
            SDK_WAIT_ERROR_COVEROPEN=0x65,
            SDK_WAIT_ERROR_PAPERJAM=0x66,
            SDK_WAIT_ERROR_COMMUNICATION=0x67,
            SDK_WAIT_ERROR_PREMEASURE=0xc9,
            SDK_WAIT_ERROR_MEASURE=0xca,
            SDK_WAIT_ERROR_SENSOR=0xcb,
            SDK_WAIT_ERROR_CALCULATION=0xcc,
            SDK_WAIT_ERROR_CHARTTOOLONG=0xcd,
            SDK_WAIT_ERROR_MEMORY=0xce,
            SDK_WAIT_ERROR_FATAL=0x12d,
            SDK_WAIT=1,
            SDK_WAIT_SHEET=3,
            SDK_RUN_PREMEASURE=4,
            SDK_WAIT_PREMEASURE_COMPLETION=7
        }

        /// <summary>
        /// Zero is the only success value. Errors sit at 1001–1010 and 1101–1112, warnings at
        /// 1201–1206 and 1209, calibration at 1901 and the catch-all error at 1999. Every "!=
        /// Success" check in this class therefore treats warnings as failures too.
        /// </summary>
        public enum KmResult
        {
            Success,
            ParameterError=0x3e9,
            DeviceDetectionError=0x3ea,
            ConnectionFailed=0x3eb,
            DisconnectionFailed=0x3ec,
            OutputBufferTooSmall=0x3ed,
            QRCodeCreationError=0x3ee,
            CommunicationError=0x3ef,
            PatchRecognisionError=0x3f0,
            InvalidQRCodeData=0x3f1,
            MemoryError=0x3f2,
            DeviceBusy=0x44d,
            DisconnectionStateError=0x44e,
            ConnectionStateError=0x44f,
            SDKStatusError=0x450,
            InvalidConnectionError=0x451,
            NumberOfJobExceeded=0x452,
            JobNotFound=0x453,
            NotUsableWithRegisteredJobs=0x454,
            MatchingUnperformed=0x455,
            MeasurementDataError=0x456,
            MeasurementResultEror=0x457,
            NotAvailableWithEthernetConnection=0x458,
            UnkownError=0x7cf,
            DetectionErrorFixedWarning=0x4b1,
            PluralAdaptableInsertionDirectionsWarning=0x4b2,
            AreaOverlappedWarning=0x4b3,
            MoreThanOneOverlappedAreaWarning=0x4b4,
            AreaNotOverlappedWarning=0x4b5,
            AreaNumberDisagreementWarning=0x4b6,
            UnknownWarning=0x4b9,
            CalibrationWarning=0x76d
        }

        /// <summary>
        /// Struct twin of PatchColorClass, with the same three constants and a four-float colour
        /// array.
        /// </summary>
        public struct PatchColor
        {
            public const int PATCH_COLOR_LEN = 4;
            public const int CMYK_COLOR_LEN = 4;
            public const int RGB_COLOR_LEN = 3;
            public uint area;
            public uint row;
            public uint column;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=PATCH_COLOR_LEN)]
            public float[] color;
        }
    }
}
