using System;
using System.Drawing;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CP.Proxy;


namespace QUARORIO.CP.SpotColors
{
	/// <summary>
	/// defines a spot set item.
	/// </summary>
	public interface ISpotSetItem : IComparable
	{
		/// <summary>
		/// indicates if the spot set item should be used.
		/// </summary>
		[ValidationUseCase(UseCase=UpdateUseCase.SpotColorSet)]
		bool Active {get; set;}
        
        /// <summary>
		/// indicates if the spot set item is calibrated.
		/// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
		bool Calibrated {get; set;}
		
		/// <summary>
		/// spot gradation
		/// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
		string Gradation {get; set; }
        
		/// <summary>
		/// channel index in this set
		/// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorSet)]
		int Index {get; set;}
		
		/// <summary>
		/// Index for spot set priority. negative or zero means inactive.
        /// The lower is the preferred.
		/// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorSet)]
		int Priority {get; set;}

		/// <summary>
		/// spot database which provides this channel
		/// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
		string SpotDBSource {get; set;}
		
		/// <summary>
		/// chanel name in database, which must not equal to 'Name
		/// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
		string InternalSetName {get; set;}
		 
	    /// <summary>
	    /// display name.
	    /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
		string Name {get; set;}
		
		/// <summary>
		/// spot set type (Pantone/Toyo etc.).
		/// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
		SpotDbType SpotSetType {get; set;}

        /// <summary>
        /// ID know in the spot database
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
		Guid SpotSetDetailID {get; set;}

		/// <summary>
		/// Active, Index and Priority are tagged SpotColorSet, the other tagged properties
		/// SpotColorDB; CalibratedImage and the icon members carry no use case.
		/// </summary>
		string ToString();
        
        /// <summary>
        /// get CalibratedImage.
        /// </summary>
        System.Drawing.Image CalibratedImage { get; }

        /// <summary>
        /// Iconds initialization
        /// </summary>
        /// <param name="calibratedImage"></param>
        /// <param name="notCalibratedImage"></param>
        void InitIcons(Image calibratedImage, Image notCalibratedImage);

        /// <summary>
        /// Icons get.
        /// </summary>
        /// <param name="calibratedImage"></param>
        /// <param name="notCalibratedImage"></param>
        void GetIcons(out Image calibratedImage, out Image notCalibratedImage);

        /// <summary>
        /// Sorting goes through CompareTo from IComparable; this is a separate match test against
        /// another ISpotSetItem, not an ordering.
        /// </summary>
        bool HasMatchingIdOrName(ISpotSetItem x);
	}
}
