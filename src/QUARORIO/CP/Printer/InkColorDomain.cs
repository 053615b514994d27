/*
 * Builds and queries ink color domains, which are lists of ink names such as c, m, y, k and
 * "devu::" names like "devu::white". The static factory returns a StandardInkColorDomain when no
 * names are given and an ExtendedInkColorDomain (c, m, y, k plus the given names) when names are
 * given. A SimpleInkColorDomain holds exactly the list it is given. The factory also maps "devu::"
 * names to UI strings, abbreviations, colors and default layer orders, and can add layer inks to a
 * domain's unmanaged list. InkColorDomainValidation compares domain members with the letters of a
 * ColorSpaceTypes name, and the domains' Fit methods call it and turn any exception into false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.Properties;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Printer
{
    public class InkColorDomainFactory : InkColorDomainFactoryBase
    {
        /// <summary>
        /// A null or empty argument gives the fixed CMYK domain. Any non-empty list gives an
        /// extended domain whose members are c, m, y, k followed by the given names in order, with
        /// duplicates kept. For example, Create("devu::white") yields {c, m, y, k, devu::white}.
        /// </summary>
        public static IInkColorDomain Create(params string[] inkColorDomainMemberNames)
        {
            if (inkColorDomainMemberNames == null || inkColorDomainMemberNames.Length == 0)
            {
                return StandardInkColorDomain.Create();
            }

            if (inkColorDomainMemberNames.Length > 0)
            {
                // extended
                return ExtendedInkColorDomain.Create(inkColorDomainMemberNames);
            }

            return null;
        }

        /// <summary>
        /// The simple domain is not seeded with CMYK, so its members are exactly the list. An empty
        /// list returns null, and a null list throws NullReferenceException when Count is read.
        /// </summary>
        public static IInkColorDomain CreateSimpleColorDomain(IList<string> inkColorDomainMemberNames)
        {
            if (inkColorDomainMemberNames.Count > 0)
            {
                // simple color domain
                return SimpleInkColorDomain.Create(inkColorDomainMemberNames);
            }

            return null;
        }

        /// <summary>
        /// Walks every layer job and skips those with LayerOrder 0. For each channel that has both
        /// a color definition and color values, it takes the Ink of the first color value and adds
        /// it to the domain's UnmanagedInkColorDomain. The domain passed in is changed in place and
        /// returned. With a null job node it comes back unchanged.
        /// </summary>
        public static IInkColorDomain ExtendForLayerCapabilities(IInkColorDomain inkColorDomain, ILayerJobsAccess jobStartNode)
        {
            if (jobStartNode != null)
            {
                foreach (ILayerJob layerJobIt in jobStartNode.LayerJobCollection)
                {
                    if (layerJobIt.LayerOrder != 0)
                    {
                        foreach (IChannel layerJobChannelIt in layerJobIt.Channels)
                        {
                            if ((layerJobChannelIt.ColorDefinition != null) && (layerJobChannelIt.ColorDefinition.ColorVal != null))
                            {
                                // The first color value must be a ColorValForLayer, otherwise the
                                // cast throws InvalidCastException. The Contains check keeps each
                                // ink only once, even when several channels or layers use it.
                                if (!inkColorDomain.UnmanagedInkColorDomain.Contains(((QUARORIO.CPTypes.ColorDefinition.ColorValForLayer)layerJobChannelIt.ColorDefinition.ColorVal[0]).Ink))
                                {
                                    inkColorDomain.UnmanagedInkColorDomain.Add(((QUARORIO.CPTypes.ColorDefinition.ColorValForLayer)layerJobChannelIt.ColorDefinition.ColorVal[0]).Ink);
                                }
                            }

                        }
                    }
                }
            }
            return inkColorDomain;
        }

        /// <summary>
        /// The "as" cast yields null for an element that does not implement ILayerJobsAccess, and
        /// the overload above then returns the domain untouched.
        /// </summary>
        public static IInkColorDomain ExtendForLayerCapabilities(IInkColorDomain inkColorDomain, IJobElement jobStartNode)
        {
            return ExtendForLayerCapabilities(inkColorDomain, (jobStartNode as ILayerJobsAccess));
        }

        /// <summary>
        /// Only the five known "devu::" names map to resource strings. Any other name, including c,
        /// m, y, k, is returned as given.
        /// </summary>
        public static string GetUIStringForDomainComponent(string component)
        {
            string inkColorDomainMemberUIString = component;

            switch (component)
            {
                case "devu::gloss":
                    inkColorDomainMemberUIString = Resources.InkGloss;
                    break;
                case "devu::white":
                    inkColorDomainMemberUIString = Resources.White;
                    break;
                case "devu::silver":
                    inkColorDomainMemberUIString = Resources.InkSilver;
                    break;
                case "devu::silverblended":
                    inkColorDomainMemberUIString = Resources.InkSilverBlended;
                    break;
                case "devu::primer":
                    inkColorDomainMemberUIString = Resources.Primer;
                    break;
            }

            return inkColorDomainMemberUIString;
        }

        /// <summary>
        /// InkColorDomainValidation uses these abbreviations to match multi-character members
        /// against color space letters. "devu::primer" has no abbreviation here, so it comes back
        /// as its full name.
        /// </summary>
        public static string GetShortUIStringForDomainComponent(string component)
        {
            string inkColorDomainMemberUIString = component;

            switch (component)
            {
                case "devu::gloss":
                    inkColorDomainMemberUIString = Resources.InkGlossAbbr;
                    break;
                case "devu::white":
                    inkColorDomainMemberUIString = Resources.InkWhiteAbbr;
                    break;
                case "devu::silver":
                    inkColorDomainMemberUIString = Resources.InkSilverAbbr;
                    break;
                case "devu::silverblended":
                    inkColorDomainMemberUIString = Resources.InkSilverBlendedAbbr;
                    break;
            }

            return inkColorDomainMemberUIString;
        }

        /// <summary>
        /// Any name not listed, including the process inks and "devu::primer", falls back to
        /// Color.Pink.
        /// </summary>
        public static Color GetUIColorForDomainComponent(string component)
        {
            Color inkColorDomainMemberUIColor = Color.Pink;

            switch (component)
            {
                case "devu::gloss":
                    // Alpha 127 out of 255 makes gloss a roughly half-transparent yellow.
                    inkColorDomainMemberUIColor = Color.FromArgb(127, Color.Yellow);
                    break;
                case "devu::white":
                    inkColorDomainMemberUIColor = Color.White;
                    break;
                case "devu::silver":
                    inkColorDomainMemberUIColor = Color.LightGray;
                    break;
                case "devu::silverblended":
                    inkColorDomainMemberUIColor = Color.LightGray;
                    break;
            }

            return inkColorDomainMemberUIColor;
        }

        /// <summary>
        /// Only these four names count as unmanaged here; "devu::primer" returns false even though
        /// the other lookups in this class know it.
        /// </summary>
        public static bool IsUnmanagedInk(string inkName)
        {
            switch (inkName)
            {
                case "devu::gloss":
                case "devu::silver":
                case "devu::silverblended":
                case "devu::white":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Splits a "prefix::color" channel name. For example, "devm::spot1" returns "spot1" with
        /// prefix "devm" and unmanaged false, while "devu::white" returns "white" with prefix
        /// "devu" and unmanaged true. A name with neither prefix is returned whole, with an empty
        /// prefix and unmanaged left true. A null name throws at StartsWith.
        /// </summary>
        public static string DeComposeCannelString(string composedName, out string prefix, out string colorString, out bool unmanaged)
        {
            // default
            prefix = string.Empty;
            colorString = composedName;
            unmanaged = true;
            string decoposedName = composedName;

            if (composedName.StartsWith("devu::")) // unmanaged
            {
                // The skip length is 4 + 2 = 6 characters, and colorString always equals the
                // returned name.
                decoposedName   = colorString   = composedName.Substring("devu".Length + "::".Length);
                prefix          = "devu";
            }
            else if (composedName.StartsWith("devm::")) // manged
            {
                decoposedName   = colorString   = composedName.Substring("devm".Length + "::".Length);
                prefix          = "devm";
                unmanaged       = false;
            }

            return decoposedName;
        }

        /// <summary>
        /// Gloss gets 1, and silver, silverblended, white and primer get -1 to -4 in that order.
        /// Every other name, including process inks, gets 0, which is the order
        /// ExtendForLayerCapabilities skips.
        /// </summary>
        public static int GetUIDefaultLayerOrder(string layerID)
        {
            switch (layerID)
            {
                case "devu::gloss":
                    return 1;
                case "devu::silver":
                    return -1;
                case "devu::silverblended":
                    return -2;
                case "devu::white":
                    return -3;
                case "devu::primer":
                    return -4;
            }

            return 0;
        }
    }

    /// <summary>
    /// Its members are always c, m, y, k. The white, gloss and primer queries return false, and
    /// both Fit hooks return true; ExtendedInkColorDomain overrides these. The managed, unmanaged
    /// and sub-domain lists start empty.
    /// </summary>
    class StandardInkColorDomain : IInkColorDomain
    {
        /// <summary>
        /// Protected so ExtendedInkColorDomain.Create can append names after this constructor has
        /// seeded CMYK.
        /// </summary>
        protected IList<string> _inkColorDomainMemberCollection = new List<string>();

        protected IList<string> _managedInkColorDomain = new List<string>();

        protected IList<string> _unmanagedInkColorDomain = new List<string>();

        private IList<string> _mainLayerInkColorSubDomainCollection = new List<string>();
        private IList<string> _additionalLayerInkColorSubDomainCollection = new List<string>();

        protected StandardInkColorDomain()
        {
            _inkColorDomainMemberCollection.Add("c");
            _inkColorDomainMemberCollection.Add("m");
            _inkColorDomainMemberCollection.Add("y");
            _inkColorDomainMemberCollection.Add("k");
        }

        internal static IInkColorDomain Create()
        {
            return new StandardInkColorDomain();
        }

        public IList<string> InkColorDomainMemberCollection
        {
            get
            {
                lock (_inkColorDomainMemberCollection)
                {
                    // Hands out a copy made under a lock on the list itself, so changes a caller
                    // makes to the result do not reach the domain.
                    return new List<string>(_inkColorDomainMemberCollection);
                }
            }
        }

        /// <summary>
        /// Checks for standard noninked inks (cyan, magenta, yellow, black).
        /// </summary>
        public bool HasInkColorDomainCMYKMembers()
        {
            bool hasCyan    = false;
            bool hasMagenta = false;
            bool hasYellow  = false;
            bool hasBlack   = false;

            // Each member is lowercased before comparing, so "C" counts as cyan. All four letters
            // must be present, and extra members do not affect the result.
            foreach(string member in _inkColorDomainMemberCollection)
            {
                if (member.ToLower() == "c")
                {
                    hasCyan     = true;
                }
                if (member.ToLower() == "m")
                {
                    hasMagenta  = true;
                }
                if (member.ToLower() == "y")
                {
                    hasYellow   = true;
                }
                if (member.ToLower() == "k")
                {
                    hasBlack    = true;
                }
            }

            // The non-short-circuit & on bools gives the same result as && here.
            return ((hasCyan & hasMagenta) & (hasYellow & hasBlack));
        }

        public bool HasInkColorDomainNonCMYKMembers()
        {
            bool hasNonCMYKMembers      = false;

            foreach(string member in _inkColorDomainMemberCollection)
            {
                // This comparison is case-sensitive, so an uppercase "C" counts as a non-CMYK
                // member here while HasInkColorDomainCMYKMembers treats it as cyan. The loop stops
                // at the first such member.
                if (member != "c" && member != "m" && member != "y" && member != "k")
                    {
                        hasNonCMYKMembers = true;
                        break;
                    }
                }

            return hasNonCMYKMembers;
        }

        public virtual bool IsWhiteInInkColorDomain()
        {
            return false;
        }

        public virtual bool IsGlossInInkColorDomain()
        {
            return false;
        }

        public virtual bool IsPrimerInInkColorDomain()
        {
            return false;
        }

        /// <summary>
        /// These four properties return the live lists rather than copies, so
        /// ExtendForLayerCapabilities and other callers can add to them directly.
        /// </summary>
        public IList<string> ManagedInkColorDomain => _managedInkColorDomain;

        public IList<string> UnmanagedInkColorDomain => _unmanagedInkColorDomain;

        public IList<string> MainLayerInkColorSubDomainCollection => _mainLayerInkColorSubDomainCollection;

        public IList<string> AdditionalLayerInkColorSubDomainCollection => _additionalLayerInkColorSubDomainCollection;

        /// <summary>
        /// The ink pool is ignored and the whole unfiltered list is returned.
        /// </summary>
        public IList<string> MainLayerInkColorSubDomainCollectionFilter(IInkPool inkPool)
        {
            return _mainLayerInkColorSubDomainCollection;
        }

        public IList<string> AdditionalLayerInkColorSubDomainCollectionFilter(IInkPool inkPool)
        {
            return _additionalLayerInkColorSubDomainCollection;
        }

        public string GetUIStringForDomainComponent(string component)
        {
            return InkColorDomainFactory.GetUIStringForDomainComponent(component);
        }

        /// <summary>
        /// Wraps the virtual check. Any exception is written to trace output and reported as false,
        /// so a false result can mean either a mismatch or a failure.
        /// </summary>
        public bool FitProfileInkColorDomain(InkColorDomainFactoryBase.ColorSpaceTypes cstObj)
        {
            try
            {
                return FitProfileInkColorDomainNode(cstObj);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
                return false;
            }
        }

        protected virtual bool FitProfileInkColorDomainNode(InkColorDomainFactoryBase.ColorSpaceTypes cstObj)
        {
            return true;
        }

        /// <summary>
        /// Same wrapping as above for the reverse check, which is whether the domain's members fit
        /// the profile.
        /// </summary>
        public bool FitInkColorDomainProfile(InkColorDomainFactoryBase.ColorSpaceTypes cstObj)
        {
            try
            {
                return FitInkColorDomainProfileNode(cstObj);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
                return false;
            }
        }

        protected virtual bool FitInkColorDomainProfileNode(InkColorDomainFactoryBase.ColorSpaceTypes cstObj)
        {
            return true;
        }

    }

    /// <summary>
    /// Members are CMYK plus the names passed to Create. Presence of white, gloss and primer is an
    /// exact, case-sensitive Contains test, and both Fit hooks delegate to InkColorDomainValidation
    /// with the full member list.
    /// </summary>
    class ExtendedInkColorDomain : StandardInkColorDomain
    {
        internal static IInkColorDomain Create(params string[] inkColorDomainMemberNames)
        {
            // extended
            ExtendedInkColorDomain result = new ExtendedInkColorDomain();

            foreach (string inkColorDomainMemberNameIt in inkColorDomainMemberNames)
            {
                result._inkColorDomainMemberCollection.Add(inkColorDomainMemberNameIt);
            }

            return result;
        }

        public override bool IsWhiteInInkColorDomain()
        {
            if (_inkColorDomainMemberCollection.Contains("devu::white"))
            {
                return true;
            }

            return false;
        }

        public override bool IsGlossInInkColorDomain()
        {
            return (_inkColorDomainMemberCollection.Contains("devu::gloss"));
        }

        public override bool IsPrimerInInkColorDomain()
        {
            return (_inkColorDomainMemberCollection.Contains("devu::primer"));
        }

        /// <summary>
        /// Checks whether every letter of the color space name is matched by a member; the base
        /// wrapper turns exceptions into false.
        /// </summary>
        protected override bool FitProfileInkColorDomainNode(InkColorDomainFactoryBase.ColorSpaceTypes cstObj)
        {
            // next level
            if (!InkColorDomainValidation.ValidateMXCChannelInksAgainstPrinterChannelInks(cstObj, _inkColorDomainMemberCollection))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the reverse direction: whether every member appears in the color space name.
        /// </summary>
        protected override bool FitInkColorDomainProfileNode(InkColorDomainFactoryBase.ColorSpaceTypes cstObj)
        {
            return InkColorDomainValidation.ValidatePrinterChannelInksAgainstMXCChannelInks(cstObj, _inkColorDomainMemberCollection);
        }
    }

    /// <summary>
    /// Has no seeded CMYK members, so its queries see only the names given to Create. Unlike the
    /// standard domain, its Fit methods call the validation directly without virtual hooks.
    /// </summary>
    class SimpleInkColorDomain : IInkColorDomain
    {

        protected IList<string> _inkColorDomainMemberCollection = new List<string>();

        private IList<string> _mainLayerInkColorSubDomainCollection = new List<string>();
        private IList<string> _additionalLayerInkColorSubDomainCollection = new List<string>();

        private IList<string> _managedInkColorDomain = new List<string>();
        private IList<string> _unmanagedInkColorDomain = new List<string>();

        protected SimpleInkColorDomain()
        {
        }

        internal static IInkColorDomain Create(IList<string> inkColorDomainMemberNames)
        {
            SimpleInkColorDomain result = new SimpleInkColorDomain();

            foreach (string inkColorDomainMemberNameIt in inkColorDomainMemberNames)
            {
                result._inkColorDomainMemberCollection.Add(inkColorDomainMemberNameIt);
            }

            return result;
        }

        public IList<string> InkColorDomainMemberCollection
        {
            get
            {
                lock (_inkColorDomainMemberCollection)
                {
                    return new List<string>(_inkColorDomainMemberCollection);
                }
            }
        }

        /// <summary>
        /// Checks for standard noninked inks (cyan, magenta, yellow, black).
        /// </summary>
        public bool HasInkColorDomainCMYKMembers()
        {
            bool hasCyan = false;
            bool hasMagenta = false;
            bool hasYellow = false;
            bool hasBlack = false;

            foreach (string member in _inkColorDomainMemberCollection)
            {
                if (member.ToLower() == "c")
                {
                    hasCyan = true;
                }
                if (member.ToLower() == "m")
                {
                    hasMagenta = true;
                }
                if (member.ToLower() == "y")
                {
                    hasYellow = true;
                }
                if (member.ToLower() == "k")
                {
                    hasBlack = true;
                }
            }

            return (hasCyan & hasMagenta) & (hasYellow & hasBlack);
        }

        public bool HasInkColorDomainNonCMYKMembers()
        {
            bool hasNonCMYKMembers = false;

            foreach (string member in _inkColorDomainMemberCollection)
            {
                if (member != "c" && member != "m" && member != "y" && member != "k")
                {
                    hasNonCMYKMembers = true;
                    break;
                }
            }

            return hasNonCMYKMembers;
        }

        public virtual bool IsWhiteInInkColorDomain()
        {
            return (_inkColorDomainMemberCollection.Contains("devu::white"));
        }

        public virtual bool IsGlossInInkColorDomain()
        {
            return (_inkColorDomainMemberCollection.Contains("devu::gloss"));
        }

        public virtual bool IsPrimerInInkColorDomain()
        {
            return (_inkColorDomainMemberCollection.Contains("devu::primer"));
        }

        /// <summary>
        /// Both sub-domain lookups ignore the ink pool and return null.
        /// </summary>
        public IList<string> UnmanagedInkColorSubDomainCollection(IInkPool inkPool)
        {
            return null;
        }

        public IList<string> ManagedInkColorSubDomainCollection(IInkPool inkPool)
        {
            return null;
        }

        public IList<string> MainLayerInkColorSubDomainCollection => _mainLayerInkColorSubDomainCollection;

        public IList<string> AdditionalLayerInkColorSubDomainCollection => _additionalLayerInkColorSubDomainCollection;

        public IList<string> MainLayerInkColorSubDomainCollectionFilter(IInkPool inkPool)
        {
            return _mainLayerInkColorSubDomainCollection;
        }

        public IList<string> AdditionalLayerInkColorSubDomainCollectionFilter(IInkPool inkPool)
        {
            return _additionalLayerInkColorSubDomainCollection;
        }

        public string GetUIStringForDomainComponent(string component)
        {
            return InkColorDomainFactory.GetUIStringForDomainComponent(component);
        }

        /// <summary>
        /// Exceptions from validation are traced and reported as false.
        /// </summary>
        public bool FitProfileInkColorDomain(InkColorDomainFactoryBase.ColorSpaceTypes profileColorSpace)
        {
            try
            {
                return InkColorDomainValidation.ValidateMXCChannelInksAgainstPrinterChannelInks(profileColorSpace, _inkColorDomainMemberCollection);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
                return false;
            }
        }

        public bool FitInkColorDomainProfile(InkColorDomainFactoryBase.ColorSpaceTypes profileColorSpace)
        {
            try
            {
                return InkColorDomainValidation.ValidatePrinterChannelInksAgainstMXCChannelInks(profileColorSpace, _inkColorDomainMemberCollection);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.Message);
                return false;
            }
        }

        public IList<string> ManagedInkColorDomain => _managedInkColorDomain;

        public IList<string> UnmanagedInkColorDomain => _unmanagedInkColorDomain;
    }

    class InkColorDomainValidation
    {
        /// <summary>
        /// ColorSpaceTypes.Unknown always passes. Otherwise every member must be a substring of the
        /// lowercased enum name. Single-character members are tested as they are, and longer ones
        /// via their abbreviation, or their full name when unmapped. Because the member itself is
        /// not lowercased, an uppercase letter never matches. For a name such as "Cmyk" with
        /// members c, m, y, k there are 4 matches out of 4, so the result is true. Adding an
        /// unmapped "devu::primer" gives 4 of 5, so the result is false.
        /// </summary>
        internal static bool ValidatePrinterChannelInksAgainstMXCChannelInks(InkColorDomainFactoryBase.ColorSpaceTypes cstObj, IList<string> printerInkColorDomainMemberCollection)
        {
            if (cstObj == InkColorDomainFactoryBase.ColorSpaceTypes.Unknown)
            {
                return true;
            }

            int validationLevel = 0;
            // A member counts at most once, however often its letter appears in the name.
            foreach (string printerChannelInkIt in printerInkColorDomainMemberCollection) // max 8
            {
                string printerChannelInkItName = printerChannelInkIt;
                if (printerChannelInkItName.Length != 1)
                {
                    printerChannelInkItName = InkColorDomainFactory.GetShortUIStringForDomainComponent(printerChannelInkIt);
                }

                if (cstObj.ToString().ToLowerInvariant().Contains(printerChannelInkItName))
                {
                    validationLevel += 1;
                }
            }

            if (printerInkColorDomainMemberCollection.Count == validationLevel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unknown always passes. For each letter in the enum name, the loop counts every member
        /// that matches it case-insensitively. Single-character members match directly, and longer
        /// ones only when their abbreviation is one character. The check passes when the total
        /// number of matches equals the number of letters.
        /// </summary>
        internal static bool ValidateMXCChannelInksAgainstPrinterChannelInks(InkColorDomainFactoryBase.ColorSpaceTypes cstObj, IList<string> printerInkColorDomainMemberCollection)
        {
            if (cstObj == InkColorDomainFactoryBase.ColorSpaceTypes.Unknown)
            {
                return true;
            }

            int validationLevel = 0;

            // Non-letter characters of the name are skipped, so digits add nothing to either
            // count.
            CharEnumerator cstEnum       = cstObj.ToString().GetEnumerator();

            int mxcChannelCounter   = 0;
            while (cstEnum.MoveNext())
            {
                char mxcChannelChar = cstEnum.Current;
                if (Char.IsLetter(mxcChannelChar))
                {
                    // Duplicate members each add a match. For example, letters c, m, y, k with
                    // members c, m, y, k, k give 5 matches against 4 letters, so the result is
                    // false.
                    foreach (string printerChannelInkIt in printerInkColorDomainMemberCollection) // max 8
                    {
                        if (printerChannelInkIt.Length == 1)
                        {
                            if (printerChannelInkIt.ToLowerInvariant() == mxcChannelChar.ToString().ToLowerInvariant())
                            {
                                validationLevel += 1;
                            }
                        }
                        else
                        {
                            string printerUnknownChannelInkItName = InkColorDomainFactory.GetShortUIStringForDomainComponent(printerChannelInkIt);

                            if (printerUnknownChannelInkItName.Length == 1 && printerUnknownChannelInkItName.ToLowerInvariant() == mxcChannelChar.ToString().ToLowerInvariant())
                            {
                                validationLevel += 1;
                            }
                        }
                    }
                    mxcChannelCounter += 1;
                }
            }

            // Only the totals are compared. For example, letters c, m, y, k with members c, c, m,
            // y give 2 + 1 + 1 + 0 = 4 matches, which equals the 4 letters, so the result is true.
            if (mxcChannelCounter == validationLevel) // profile inks == printer inks
            {
                return true;
            }

            // sample: 
            // e.g. printer has inks c, m, y
            // -> sample fit: profile c, m, y, silver // traditional assignment
            // -> sample fit: profile c, m, y, k  // because of silver abbr {c, m, y, k} // leads to [indicated by eng] = [deviceCMYK] = [HAP]

            // sample: 
            // e.g. printer has inks c, m, y
            // -> sample fit: none
            // -> sample fit: none, X <> Silver // not profile abbr {c, m, y, k}

            return false;
        }
    }
}
