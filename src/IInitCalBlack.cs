/*
 * Two black-curve lookups, each mapping one input value to an array of doubles.
 */
using System.Runtime.CompilerServices;
using System.Security;

public interface IInitCalBlack
{
	double[] profileBlack(double @in);

	double[] limitBlack(double @in);
}
