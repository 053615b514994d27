/*
 * Holds the settings for one colour conversion (source and target colour space, a profile string,
 * an ICC rendering intent and a conversion policy) and passes such settings to event handlers.
 * ColorConversionPolicyProperty is a plain mutable holder that checks nothing.
 * ColorConversionPolicyEventArgs keeps a reference to any IColorConversionPolicyProperty, so
 * changes a handler makes through it reach the very object that was passed in.
 */
using System;

namespace QUARORIO.CP.ColorConversion
{
    public class ColorConversionPolicyProperty:IColorConversionPolicyProperty
    {
        #region declaration
        /// <summary>
        /// Neither this field nor the policy field below has an initializer, so each keeps its
        /// enum's default (zero) value until the full constructor or a setter assigns it.
        /// </summary>
        private QUARORIO.CPTypes.Types.ICCRenderingIntent _renderingIntent;
        private QUARORIO.CPTypes.Types.eColorConversionPolicy _colorConversionPolicy;
        /// <summary>
        /// Both colour spaces start as csUnknown, so an instance made with the parameterless
        /// constructor reports unknown spaces until they are set.
        /// </summary>
        private QUARORIO.CPTypes.Types.ColorSpace _inputCS = QUARORIO.CPTypes.Types.ColorSpace.csUnknown;
        private QUARORIO.CPTypes.Types.ColorSpace _outputCS = QUARORIO.CPTypes.Types.ColorSpace.csUnknown;
        /// <summary>
        /// Starts as a non-null empty string, but the full constructor and the setter store
        /// whatever they get, null included.
        /// </summary>
        private string _profile = string.Empty;
        #endregion

        #region Constructor

        public ColorConversionPolicyProperty()
        {           
        }

        /// <summary>
        /// Copies each argument into its field unchanged; equal input and output spaces, csUnknown
        /// or a null profile are all accepted.
        /// </summary>
        public ColorConversionPolicyProperty(QUARORIO.CPTypes.Types.ColorSpace inputCS, QUARORIO.CPTypes.Types.ColorSpace outputCS,
            string profile, QUARORIO.CPTypes.Types.ICCRenderingIntent renderingIntent, QUARORIO.CPTypes.Types.eColorConversionPolicy policy)         
        {
            this._inputCS = inputCS;
            this._outputCS = outputCS;
            this._profile = profile;
            this._renderingIntent = renderingIntent;
            this._colorConversionPolicy = policy;
        }

        #endregion Constructor
        #region Properties
        public string Profile
        {
            get
            {
                return this._profile;
            }
            set
            {
                this._profile = value;
            }
        }

        public QUARORIO.CPTypes.Types.ICCRenderingIntent RenderingIntent
        {
            get
            {
                return this._renderingIntent;
            }
            set
            {
                this._renderingIntent = value;
            }
        }

        public QUARORIO.CPTypes.Types.eColorConversionPolicy ColorConversionPolicy
        {
            get
            {
                return this._colorConversionPolicy;
            }
            set
            {
                this._colorConversionPolicy = value;
            }
        }

        public QUARORIO.CPTypes.Types.ColorSpace InputColorSpace
        {
            get
            {
                return this._inputCS;
            }
            set
            {
                this._inputCS = value;
            }
        }

        public QUARORIO.CPTypes.Types.ColorSpace OutputColorSpace
        {
            get
            {
                return this._outputCS;
            }
            set
            {
                this._outputCS = value;
            }
        }       
        #endregion
    }

    public class ColorConversionPolicyEventArgs : EventArgs
    {
        #region Declaration
        IColorConversionPolicyProperty _colorConversionPolicyProperty;
        #endregion
        #region Constructor Section

        public ColorConversionPolicyEventArgs(IColorConversionPolicyProperty colorConversionPolicyProperty)            
            {
                this._colorConversionPolicyProperty =
                    colorConversionPolicyProperty;
            }

        #endregion
        #region Public Properties

        public IColorConversionPolicyProperty ColorConversionPolicyProperty
        {
            get
            {
                return this._colorConversionPolicyProperty;
            }
            // A handler can swap in a different settings object; any code holding this args
            // instance then reads the replacement.
            set
            {
                this._colorConversionPolicyProperty = value;
            }
        }
        #endregion
    }
}
