/*
 * Maps an input array of doubles to an output array through profile.
 */
using System.Runtime.CompilerServices;
using System.Security;

public interface IInitEngine
{
	double[] profile(double[] @in);
}
