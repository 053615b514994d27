using System.Collections.Generic;
using QUARORIO.CPTypes.Layers;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Interface that deals with the domain of the printer system inks available to a printer.
    /// </summary>
    /// <remarks>
    /// The implementation is found in a printer base that is eventually implemented by various printer types.
    /// </remarks>
    public interface IInkColorDomain
    {
        /// <summary>
        /// Gets the ink color domain member collection.
        /// </summary>
        IList<string> InkColorDomainMemberCollection { get; }
        /// <summary>
        /// Determines whether the printer domain has CMYK members.
        /// </summary>
        bool HasInkColorDomainCMYKMembers();
        /// <summary>
        /// Determines whether the printer domain has non-CMYK (spotcolor) members.
        /// </summary>
        bool HasInkColorDomainNonCMYKMembers();
        /// <summary>
        /// Determines if the domain has a White layer.
        /// </summary>
        bool IsWhiteInInkColorDomain();
        /// <summary>
        /// Determines whether a gloss layer is in the Printer domain.
        /// </summary>
        bool IsGlossInInkColorDomain();
        /// <summary>
        /// Determines whether a primer layer is in the Printer domain.
        /// </summary>
        bool IsPrimerInInkColorDomain();

        /// <summary>
        /// Checks and, if required, adjusts the printer color domain to fit with the underlying profile.
        /// </summary>
        /// <returns>Indication if the printer domain was adapted.</returns>
        /// <remarks>An example would be an Epson printer with a 4 ch. profile*4ch+gloss+white.</remarks>
        bool FitInkColorDomainProfile(InkColorDomainFactoryBase.ColorSpaceTypes cstObj);


        /// <summary>
        /// Checks and, if required, adjusts a profile to fit with the printer color domain.
        /// </summary>
        /// <returns>Indication if the profile was adapted.</returns>
        /// <remarks>An example would be a 4 ch. profile being adapted to a CMYK+GLO printer.</remarks>
        bool FitProfileInkColorDomain(InkColorDomainFactoryBase.ColorSpaceTypes cstObj);

        /// <summary>
        /// Gets the managed ink color domain.
        /// </summary>
        IList<string> ManagedInkColorDomain { get; }

        /// <summary>
        /// Gets the unmanaged ink color domain.
        /// </summary>
        IList<string> UnmanagedInkColorDomain { get; }

        /// <summary>
        /// Returns the main layer sub domain collection.
        /// </summary>
        IList<string> MainLayerInkColorSubDomainCollection {get;}

        /// <summary>
        /// Filters the inkColorSubDomainCollection by removing any ink found in the IInkPool
        /// </summary>
        /// <param name="inkPool">ink pool of ink ids to filter from the collction</param>
        IList<string> MainLayerInkColorSubDomainCollectionFilter(IInkPool inkPool);

        /// <summary>
        /// Returns the additional layer sub domain collection.
        /// The primary layer is excluded.
        /// </summary>
        IList<string> AdditionalLayerInkColorSubDomainCollection { get; }

        /// <summary>
        /// Filters the inkColorSubDomainCollection by removing any ink found in the IInkPool
        /// </summary>
        /// <param name="inkPool">ink pool of ink ids to filter from the collction</param>
        IList<string> AdditionalLayerInkColorSubDomainCollectionFilter(IInkPool inkPool);

        /// <summary>
        /// Translates the incoming component as a result of a picklist into the corresponding UI string value.
        /// </summary>
        string GetUIStringForDomainComponent(string component);
    }
}
