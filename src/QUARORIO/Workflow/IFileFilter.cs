/*
 * A comparable set of name, prefix and appendix ignore string lists, all tagged NotDefined, used
 * as the type of IHotfolder.Filter.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CP.Proxy;

namespace QUARORIO.Workflow
{
	public interface IFileFilter
		: IComparable
    {
		[ValidationUseCase(UseCase = UpdateUseCase.NotDefined)]
		List<string> NameIgnoreFilters { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.NotDefined)]
		List<string> PrefixIgnoreFilters { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.NotDefined)]
		List<string> AppendixIgnoreFilters { get; set; }
	}
}
