/*
 * Declares file logging operations; callers that omit the date flag pass true by default.
 */
namespace CyveTix.Interfaces
{
    public interface IFileLogService
    {
		void SaveLogData(string data, bool appendDate = true);

        string GetFilePath();

        void ClearFile();
    }
}
