using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.Cut;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Channels.Interfaces
{
    /// <summary>
    /// What the colour combos of the channel table need to build their items and open the spot
    /// colour dialogs: the product, the printer's ink colour domain, the spot colour sources and
    /// the job's spot sets. The channel view makes a new one on every update and hands it out as
    /// IColorComboContextProvider.Context.
    /// </summary>
    internal class ColorComboContext
    {
        public ColorComboContext(Icon productIcon, IInkColorDomain printerColorDomain, ISpotColorCache spotColorCache, IProductInfo productInfo,
            ISpotColorPool spotColorPool, ISpotSetTool spotSetTool, IDb3Connector db3Connector, string spotColorGamutFile,
            IList<ISpotSetItem> availableJobSpotSets, CuttingChannelOptions cuttingChannelOptions, StandardDetail standardDetail,
            IOpenColorService openColorService)
        {
            ProductIcon = productIcon;
            PrinterColorDomain = printerColorDomain;
            SpotColorCache = spotColorCache;
            ProductInfo = productInfo;
            SpotColorPool = spotColorPool;
            SpotSetTool = spotSetTool;
            Db3Connector = db3Connector;
            SpotColorGamutFile = spotColorGamutFile;
            AvailableJobSpotSets = availableJobSpotSets;
            CuttingChannelOptions = cuttingChannelOptions;
            StandardDetail = standardDetail;
            OpenColorService = openColorService;
        }

        public Icon ProductIcon { get; private set; }
        public IInkColorDomain PrinterColorDomain { get; private set; }
        public ISpotColorCache SpotColorCache { get; private set; }
        public IProductInfo ProductInfo { get; private set; }
        public ISpotColorPool SpotColorPool { get; private set; }
        public ISpotSetTool SpotSetTool { get; private set; }
        public IDb3Connector Db3Connector { get; private set; }
        public string SpotColorGamutFile { get; private set; }
        public IList<ISpotSetItem> AvailableJobSpotSets { get; private set; }
        public CuttingChannelOptions CuttingChannelOptions { get; private set; }
        public StandardDetail StandardDetail { get; private set; }
        public IOpenColorService OpenColorService { get; private set; }
    }
}
