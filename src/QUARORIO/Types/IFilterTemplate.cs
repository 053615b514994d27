/*
 * Defines a workflow's filter template, a cached workflow element placed under the Workflow
 * validation base. It holds lists of accepted color spaces, color depths, file format type IDs,
 * PDF property flags, ICC profile filters, and name ignore and include patterns. Every member is
 * tagged with the Filter update use case. Whole collections can be replaced through their setters,
 * and the Add/Remove pairs change single entries.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CP.Proxy;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Types
{
    [ValidationBase(Base = UpdateBase.Workflow)]
	public interface IFilterTemplate
		: IWorkflowElement
		, QUARORIO.Caching.Interfaces.IElement
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		List<WorkflowColorSpace> ColorSpaceFilterCollection { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		List<WorkflowColorDepth> ColorDepthFilterCollection { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		List<Guid> FileFormatFilterCollection { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		List<WorkflowPDFPropertyFilter> PDFPropertyFilterCollection { get; set; }

		/// <summary>
		/// The ICC profile list and the two name filter lists are typed as IList of interfaces,
		/// unlike the List-typed enum and Guid collections above.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		IList<IICCProfileFilter> ICCProfileCollection { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		IList<IFileFilterElement> NameIgnoreFilters { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		IList<IFileFilterElement> NameIncludeFilters { get; set; }

		/// <summary>
		/// Takes a profile file name and rendering intent and returns the created
		/// IICCProfileFilter; keep that object, because RemoveICCProfileFilter takes the filter
		/// object rather than the file name.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		IICCProfileFilter AddICCProfileFilter(string fileName, QUARORIO.CPTypes.Types.ICCRenderingIntent renderingIntent);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void RemoveICCProfileFilter(IICCProfileFilter filter);

		/// <summary>
		/// File formats are identified by Guid type IDs, the same values held in
		/// FileFormatFilterCollection.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void AddFileFormatFilter(Guid typeID);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void RemoveFileFormatFilter(Guid typeID);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void AddPDFPropertyFilter(WorkflowPDFPropertyFilter pdfXFlag);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void RemovePDFPropertyFilter(WorkflowPDFPropertyFilter pdfXFlag);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void AddColorSpaceFilter(WorkflowColorSpace colourDomain);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void RemoveColorSpaceFilter(WorkflowColorSpace colourDomain);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void AddColorDepthFilter(WorkflowColorDepth colourDepth);

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
		void RemoveColorDepthFilter(WorkflowColorDepth colourDepth);
	}
}
