/*
 * Keeps the list of channel rows shown beside the preview and keeps their display rows apart. Each
 * added channel gets a ChannelControl in _list and an IndexPO in _printOrder at the same index, so
 * both lists must always change together. The IndexPO records the row a channel asked for and the
 * row it really holds; after Add and Remove, rows that share a number are bumped until each is
 * unique, and MakeConsLine can later shift all rows up. Check box changes come back as OnChannel
 * events with the channel's list index, and the two tabs switch every row between its value and
 * its total.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Preview
{
    /// <summary>
    /// Summary description for CtrlChannelsColection.
    /// </summary>
    public class ChannelsCollection : UserControl
    {
        #region Variable Definition

        /// <summary>
        /// Row bookkeeping per channel: orgIndex is the requested row and settles ties in
        /// CheckPrintOrder, actIndex is the row in use, and sum marks the total line, which
        /// MakeConsLine places after the channels.
        /// </summary>
        private class IndexPO
        {
            public int orgIndex;
            public int actIndex;
            public bool sum;

            public IndexPO(int index, bool isSum)
            {  
               orgIndex = index;
               actIndex = index;
               sum = isSum;
            }
        }

        private System.Collections.ArrayList _list;
        private System.Collections.ArrayList _printOrder;
        private System.Windows.Forms.Panel channelsPanel;
        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl1;
        /// <summary>
        /// While true, check box changes and SetEnabled raise no OnChannel events.
        /// </summary>
        private bool _initFLG;
        
        ///
        /// <summary>
        /// Contol initalization flag
        /// </summary>
        ///
        public bool Init
        {
            set { _initFLG = value; }
            get { return _initFLG; }
        }

        private Dictionary<int, int> _poToLocLUT = new Dictionary<int, int>();
        private List<int> _poList = new List<int>();

        #endregion

        public event OnChannelHandler OnChannel;
        public delegate void OnChannelHandler(object sender, OnChannelArgs e);
        public class OnChannelArgs : EventArgs
        {
            public byte channelIndex;
            public bool channelState;
            public EventArgs prevE;

            #region Construtor

            internal OnChannelArgs(byte channelIndex, EventArgs prE, bool channelState)
            {
                this.prevE = prE;
                this.channelIndex = channelIndex;
                this.channelState = channelState;
            }
            #endregion
        }

        public ChannelsCollection()
        {
            this.InitializeComponent();

            this.quarorioTabControl1.HeaderColor = ProductPalette.Current.GetColor(ProductColors.SoftProofTabColor);
            
            this._list = new System.Collections.ArrayList();
            this._printOrder = new System.Collections.ArrayList();
            this._initFLG = false;

            // Tab 0 makes every row show its Value and tab 1 its Total; both tabs get empty panels
            // because the rows live in channelsPanel.
            this.quarorioTabControl1.AddNewTab(Resources.Preview_ChannelPal_Pos, new System.Windows.Forms.Panel());
            this.quarorioTabControl1.AddNewTab(Resources.Preview_ChannelPal_Avg, new System.Windows.Forms.Panel());
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the channel rows from the last one to the first.
                for (int i = _list.Count; i > 0; i--)
                {
                    ChannelControl aI = (ChannelControl)_list[i - 1];
                    _list.Remove(i - 1);
                    aI.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelsCollection));
            this.channelsPanel = new System.Windows.Forms.Panel();
            this.quarorioTabControl1 = new QUARORIO.Controls.QuarorioTabControl();
            this.SuspendLayout();
            // 
            // channelsPanel
            // 
            resources.ApplyResources(this.channelsPanel, "channelsPanel");
            this.channelsPanel.Name = "channelsPanel";
            // 
            // quarorioTabControl1
            // 
            resources.ApplyResources(this.quarorioTabControl1, "quarorioTabControl1");
            this.quarorioTabControl1.BackColor = System.Drawing.Color.White;
            this.quarorioTabControl1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(174)))), ((int)(((byte)(198)))), ((int)(((byte)(222)))));
            this.quarorioTabControl1.BorderDisabledColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.quarorioTabControl1.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(225)))), ((int)(((byte)(242)))));
            this.quarorioTabControl1.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.DisabledGStiterAndSidebarColor);
            this.quarorioTabControl1.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.quarorioTabControl1.HeaderHoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(244)))), ((int)(((byte)(251)))));
            this.quarorioTabControl1.HeaderItemHeight = 24;
            this.quarorioTabControl1.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl1.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.quarorioTabControl1.HeaderTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(144)))), ((int)(((byte)(192)))));
            this.quarorioTabControl1.Name = "quarorioTabControl1";
            this.quarorioTabControl1.Selected += new QUARORIO.Controls.QuarorioTabControlEventHandler(this.quarorioTabControl1_Selected);
            // 
            // ChannelsCollection
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.channelsPanel);
            this.Controls.Add(this.quarorioTabControl1);
            this.Name = "ChannelsCollection";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// 
        /// <summary>
        /// Function for adding of new channel
        /// </summary>
        /// <param name="strName">name of added channel</param>   
        /// 
        public void Add(string strName)
        {
            // The new row's number is the current count, so the third channel added gets row 2 and
            // starts at y = 52 before any collision handling.
            ChannelControl aChannel = new ChannelControl(channelsPanel.Width, _list.Count, strName);

            aChannel.AutoSize = false;
            aChannel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            
            if (aChannel.Width > channelsPanel.Width)
                channelsPanel.Width = aChannel.Width;

            channelsPanel.Controls.Add(aChannel);

            aChannel.OnButtonClick += new ChannelControl.OnButtonClickHandler(aChannel_OnButtonClick);
            
            // orgIndex and actIndex both start at the list index; a null or empty name marks the
            // sum line.
            _printOrder.Add(new IndexPO(_list.Count, string.IsNullOrEmpty(strName)));
            _list.Add(aChannel);

            // A row moved by SetPrintOrder may already hold this number, so the entries are bumped
            // until no two share one.
            CheckPrintOrderComplete();
        }
        ///
        /// <summary>
        /// Function for removing of channel with channelIndex index.
        /// </summary>
        /// <param name="channelIndex">index of channel to be removed</param>
        ///
        public void Remove(int channelIndex)
        {
            if (channelIndex < _list.Count & channelIndex >= 0)
            {
                ChannelControl aChannel = (ChannelControl)_list[channelIndex];
                // Both lists drop the same index so they stay aligned; later channels move down
                // one index while their rows keep their screen positions.
                _list.RemoveAt(channelIndex);
                _printOrder.RemoveAt(channelIndex);
                CheckPrintOrderComplete();
                aChannel.Dispose();
            }
        }
        ///
        /// <summary>
        /// Function for setting of name of channel with channelIndex index.
        /// For new usage (2005-02-08) also enabling of selected control.
        /// </summary>
        /// <param name="channelIndex">index of channel to be named</param>
        /// <param name="strName">new channel's name</param>
        /// <param name="enableControl">enable channel control</param>
        /// 
        public void SetName(int channelIndex, string strName, bool enableControl)
        {
            if (channelIndex < _list.Count & channelIndex >= 0)
            {
                ChannelControl aChannel = (ChannelControl)_list[channelIndex];
                // An empty name turns the row into the sum line and hides its check box.
                aChannel.ChannelName = strName;
                aChannel.Enabled = enableControl;
            }
        }
        ///
        /// <summary>
        /// Function for setting of state of selected channel.
        /// </summary>
        /// <param name="channelIndex">index of channel to be named</param>
        /// <param name="enabled">enabled state</param>
        /// 
        public void SetEnabled(int channelIndex, bool enabled)
        {
            if (channelIndex < _list.Count & channelIndex >= 0)
            {
                ChannelControl aChannel = (ChannelControl)_list[channelIndex];
                // ChannelEnabled does not raise the row's click event, so the notification is sent
                // here directly; it is still skipped while Init is set or for the sum line.
                aChannel.ChannelEnabled = enabled;
                aChannel_OnButtonClick(aChannel, new EventArgs());
            }
        }
        ///
        /// <summary>
        /// Function for printOrder of selected channel.
        /// </summary>
        /// <param name="channelIndex">index of channel to be named</param>
        /// <param name="printOrder">ChannelPrintOrder</param>
        /// 
        internal void SetPrintOrder(int channelIndex, int printOrder)
        {
            if (channelIndex < _list.Count & channelIndex >= 0)
            {
                // Both indexes take the new row, so in later ties the entry counts as if it had
                // been added there. Collisions are not resolved here, only on the next Add or
                // Remove.
                IndexPO aIndex = (IndexPO)_printOrder[channelIndex];
                aIndex.actIndex = printOrder;
                aIndex.orgIndex = printOrder;

                ((ChannelControl)_list[channelIndex]).ChannelPrintOrder = printOrder;
            }
        }
        /// <summary>
        /// How much pixels I have to move back
        /// </summary>
        /// <param name="negCount"></param>
        internal void CorrectChannelsUIPositions(int negCount)
        {
            // Moves each row by negCount rows (26 pixels each) on screen only; _printOrder is
            // untouched, so MakeConsLine places rows from actIndex again.
            for (int i = 0; i < _list.Count; i++)
                ((ChannelControl)_list[i]).ChannelPrintOrder += negCount;
        }

        /// <summary>
        /// Each CheckPrintOrder pass fixes one collision, so this repeats until a pass finds none.
        /// Entries on rows 0, 0, 1 with orgIndex 0, 1, 2 become 0, 1, 1 and then 0, 1, 2.
        /// </summary>
        private void CheckPrintOrderComplete()
        {
            while (!CheckPrintOrder()) ;
        }

        #region Make cons line
        ///
        /// <summary>
        /// Function for making continues line (without gaps).
        /// </summary>
        /// <param name="negCount">Offset to make.</param>
        public void MakeConsLine(int negCount)
        {
            // Starts above any row number, so the first non-sum entry sets the minimum.
            int minID = 999999999;
            int maxID = 0;

            // detect min & max ChannelID
            for (int i = 0; i < _printOrder.Count; i++)
            {
                IndexPO aIndex = (IndexPO)_printOrder[i];
                if (!aIndex.sum)
                {
                    minID = Math.Min(minID, aIndex.actIndex);
                    maxID = Math.Max(maxID, aIndex.actIndex);
                }
            }
            // Non-sum rows shift up by the smallest row so the first channel lands on row 0; with
            // no non-sum entries minID keeps its start value, fails the test, and nothing shifts.
            int shift = (minID > 0 && minID <= maxID) ? minID : 0;
            // set all position for all channels and sum channel
            for (int i = 0; i < _printOrder.Count; i++)
            {
                IndexPO aIndex = (IndexPO)_printOrder[i];
                // The sum line goes one empty row below the last channel. Channels on rows 2, 3, 5
                // shift by 2 to 0, 1, 3 and the sum lands on 5, so gaps between channels remain;
                // negCount then offsets every row on screen only.
                if (aIndex.sum)
                    aIndex.actIndex = maxID - shift + 2;
                else
                    aIndex.actIndex -= shift;
                ((ChannelControl)_list[i]).ChannelPrintOrder = aIndex.actIndex + negCount;
            }
        }
        #endregion Make cons line

        private bool CheckPrintOrder()
        {
            for (int i = 0; i < _printOrder.Count; i++)
            {
                for (int j = i + 1; j < _printOrder.Count; j++)
                {
                    if (i != j)
                    {
                        IndexPO committedIndex = (IndexPO)_printOrder[i];
                        IndexPO committingIndex = (IndexPO)_printOrder[j];

                        if (committedIndex.actIndex == committingIndex.actIndex)
                        {
                            // On a tie the entry with the larger orgIndex moves down one row; when
                            // orgIndex is equal or smaller the later entry in the list moves. The
                            // pass returns after one bump because that bump can create a new tie
                            // with another entry.
                            if (committedIndex.orgIndex > committingIndex.orgIndex)
                            {
                                committedIndex.actIndex++;
                                ((ChannelControl)_list[i]).ChannelPrintOrder = committedIndex.actIndex;
                            }
                            else
                            {
                                committingIndex.actIndex++;
                                ((ChannelControl)_list[j]).ChannelPrintOrder = committingIndex.actIndex;
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }


        ///
        /// <summary>
        /// Function for set channel's value for channel with channelIndex index.
        /// </summary>
        /// <param name="channelIndex">index of channel to be valued</param>
        /// <param name="chValue">channel's name</param>
        ///
        public void SetValue(int channelIndex, string chValue)
        {
            // Out-of-range indexes are ignored here and in the setters below.
            if (channelIndex < _list.Count & channelIndex >= 0)
                ((ChannelControl)_list[channelIndex]).Value = chValue;
        }
        ///
        /// <summary>
        /// Function for set channel's value for channel with channelIndex index.
        /// </summary>
        /// <param name="channelIndex">index of channel to be valued</param>
        /// <param name="chTotal">channel's name</param>
        ///
        public void SetTotal(int channelIndex, string chTotal)
        {
            if (channelIndex < _list.Count & channelIndex >= 0)
                ((ChannelControl)_list[channelIndex]).Total = chTotal;
        }

        ///
        /// <summary>
        /// Function for set channel's value for channel with channelIndex index.
        /// </summary>
        /// <param name="channelIndex">index of channel to be valued</param>
        /// <param name="channelColor">channel's color</param>
        ///
        public void SetColor(int channelIndex, Color channelColor)
        {
            if (channelIndex < _list.Count & channelIndex >= 0)
                ((ChannelControl)_list[channelIndex]).SetColor(channelColor);
        }
        ///
        /// <summary>
        /// Function for set channel's value for channel with channelIndex index.
        /// </summary>
        /// <param name="channelIndex">index of channel to be valued</param>
        /// <param name="channelBmp">channel's color</param>
        ///
        public void SetColor(int channelIndex, Bitmap channelBmp)
        {
            if (channelIndex < _list.Count & channelIndex >= 0)
                ((ChannelControl)_list[channelIndex]).SetColor(channelBmp);
        }

        internal void RemoveAll()
        {
            // Disposes every row and empties both lists together so they stay aligned.
            foreach (ChannelControl channelControl in _list)
                channelControl.Dispose();
            this._list.Clear();
            this._printOrder.Clear();
        }

        ///
        /// <summary>
        /// Function for retrieving the count of the channels in ChannelColection.
        /// </summary>
        ///
        public int GetCount()
        {
            if (this._list == null) return 0;
            return this._list.Count;
        }

        #region GUI Events
        ///
        /// <summary>
        /// This event is being fired every time user click on any ChannelControl and state in plane is changed. 
        /// Args contain channelIndex and event itslef to be able updating ChannelControls state on UI.
        /// </summary>
        ///
        private void aChannel_OnButtonClick(object sender, System.EventArgs e)
        {
            if (_initFLG) return;

            ChannelControl aChannel = (ChannelControl)sender;
            // The index is the position in _list, not the display row, and is narrowed to a byte
            // for OnChannelArgs.
            byte channelIndex = (byte)_list.IndexOf(aChannel);

            // The sum line is recognised by its localized name and never raises OnChannel.
            if (aChannel.ChannelName == Resources.ChannelControl_Sum)
                return;

            OnChannelArgs r = new OnChannelArgs(channelIndex, e, aChannel.ChannelEnabled);
            OnChannel(sender, r);

            // Every non-sum channel sharing the clicked row, the clicked one included, is reported
            // with the clicked row's enabled state, so channels put on one row by SetPrintOrder
            // switch together.
            foreach(ChannelControl aI in _list)
                if (aI.ChannelPrintOrder == aChannel.ChannelPrintOrder && 
                    aI.ChannelName != Resources.ChannelControl_Sum)
            {
                OnChannelArgs aR = new OnChannelArgs((byte)_list.IndexOf(aI), e, aChannel.ChannelEnabled);
                OnChannel(sender, aR);
            }
        }

        private void quarorioTabControl1_Selected(object sender, QUARORIO.Controls.QuarorioTabPage tab, int index)
        {
            // Tab 0 shows values; any other tab shows totals.
            foreach (ChannelControl aI in this._list)
                aI.IsCurrent = (quarorioTabControl1.SelectedIndex == 0);
        }

        #endregion
    }
}
