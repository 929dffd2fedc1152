/*
 * Defines a contract for objects that return a value for a named parameter.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string		GetParameterValue( string Param );
	}
}
