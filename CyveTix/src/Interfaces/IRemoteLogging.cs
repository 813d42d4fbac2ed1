/*
 * Declares a single method that receives one string for the implementer to log.
 */
namespace CyveTix.Interfaces
{
	public interface IRemoteLogging
	{
		void Log(string format);
	}
}
