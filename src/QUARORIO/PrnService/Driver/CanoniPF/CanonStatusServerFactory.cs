/*
 * Gives out one shared ICanonStatusServer: GetStatusServer passes the requested type to a static
 * InstanceHolder, and Release forwards to its RealeaseInstance.
 */
using System;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
	public class CanonStatusServerFactory
	{
		public static ICanonStatusServer GetStatusServer(Type type)
		{
			return _inst.GetInstance(type);
		}
		

		public static void Release()
		{
			_inst.RealeaseInstance();
		}
		

		static readonly InstanceHolder<ICanonStatusServer> _inst = new InstanceHolder<ICanonStatusServer>();
	}
}
