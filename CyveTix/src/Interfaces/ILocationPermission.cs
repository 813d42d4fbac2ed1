/*
 * Declares one method that takes a parameterless callback for the implementer to use when handling
 * denied permission.
 */
using System;
namespace CyveTix.Interfaces
{
	public interface ILocationPermission
	{
		void HandleForLocationPermissionDenied(Action completionHandler);
	}
}
