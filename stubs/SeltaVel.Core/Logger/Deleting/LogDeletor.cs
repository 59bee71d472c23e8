// Replacement for the framework's LogDeletor (trims a folder of old log files), written from its callers.
using System;
using System.IO;
using System.Linq;

namespace SeltaVel.Core.Logger.Deleting
{
	public class LogDeletor
	{
		readonly DirectoryInfo _folder;

		public LogDeletor(DirectoryInfo folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// Deletes the log files older than maxAgeDays, then the oldest beyond the newest maxCount, then the oldest
		/// until the rest take no more than maxTotalMegabytes.
		/// </summary>
		public void DeleteLogs(int maxAgeDays, int maxCount, int maxTotalMegabytes)
		{
			if (!_folder.Exists)
			{
				return;
			}
			FileInfo[] newestFirst = _folder.GetFiles().OrderByDescending(file => file.LastWriteTimeUtc).ToArray();
			DateTime oldestKept = DateTime.UtcNow.AddDays(-maxAgeDays);
			long maxBytes = maxTotalMegabytes * 1024L * 1024L;
			long totalBytes = 0;
			for (int i = 0; i < newestFirst.Length; i++)
			{
				FileInfo file = newestFirst[i];
				totalBytes += file.Length;
				if (file.LastWriteTimeUtc < oldestKept || i >= maxCount || totalBytes > maxBytes)
				{
					try
					{
						file.Delete();
					}
					catch (IOException e)
					{
						AdvLogger.LogWarning("Could not delete the old log " + file.FullName + ": " + e.Message);
					}
					catch (UnauthorizedAccessException e)
					{
						AdvLogger.LogWarning("Could not delete the old log " + file.FullName + ": " + e.Message);
					}
				}
			}
		}
	}
}
