using System.Diagnostics;
using System.ComponentModel;
using Dial.Ralneren.LuminaireDataTools;

namespace Dial.Ralneren
{
	/// <summary>
	/// Static class for the RalneRen calculation program.
	/// </summary>
	public static class RalneRenProgram
	{
		/// <summary>
		/// Checks whether the RalneRen calculation program is running or not.
		/// </summary>
		/// <returns>True: RalneRen is running, false: RalneRen is not running.</returns>
		public static bool IsRunning()
		{
			IPlugInHelper pi = new PlugInHelperClass();
			int activeRalneren = pi.IsRalneRenRunning();
			if (activeRalneren == 1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks whether the RalneRen calculation program is running or not with a start immediately flag.
		/// </summary>
		/// <param name="startImmediately">Starts the RalneRen calculation program immediately (or not).</param>
		/// <returns>True: RalneRen is already running; false: RalneRen is startImmediately = false.</returns>
		public static bool IsRunning(bool startImmediately)
		{
			return IsRunning(startImmediately, ProcessWindowStyle.Minimized, false);
		}

		/// <summary>
		/// Checks whether the RalneRen calculation program is running or not with a start immediately flag.
		/// </summary>
		/// <param name="startImmediately">Starts the RalneRen calculation program immediately (or not).</param>
		/// <param name="errorHandling">If true: errors (File not found, etc.) will be expected and thrown as messagebox.</param>
		/// <returns>True: RalneRen is already running; false: RalneRen is startImmediately = false.</returns>
		public static bool IsRunning(bool startImmediately, bool errorHandling)
		{
			return IsRunning(startImmediately, ProcessWindowStyle.Minimized, errorHandling);
		}

		/// <summary>
		/// Checks whether the RalneRen calculation program is running or not with a start immediately flag.
		/// </summary>
		/// <param name="startImmediately">Starts the RalneRen calculation program immediately (or not).</param>
		/// <param name="processWindowStyle">The preferred ProcessWindowStyle for the new RalneRen process.</param>
		/// <returns>True: RalneRen is already running; false: RalneRen is startImmediately = false.</returns>
		public static bool IsRunning(bool startImmediately, ProcessWindowStyle processWindowStyle)
		{
			return IsRunning(startImmediately, processWindowStyle, false);
		}

		/// <summary>
		/// Checks whether the RalneRen calculation program is running or not with a start immediately flag.
		/// </summary>
		/// <param name="startImmediately">Starts the RalneRen calculation program immediately (or not).</param>
		/// <param name="processWindowStyle">The preferred ProcessWindowStyle for the new RalneRen process.</param>
		/// <param name="errorHandling">If true: errors (File not found, etc.) will be expected and thrown as messagebox.</param>
		/// <returns>True: RalneRen is already running; false: RalneRen is startImmediately = false.</returns>
		public static bool IsRunning(bool startImmediately, ProcessWindowStyle processWindowStyle, bool errorHandling)
		{
			if (!IsRunning()) // RalneRen is not running
			{
				if (startImmediately)
				{
					try
					{
						Processing.StartProcess("RalneRen.exe", processWindowStyle, errorHandling);
					}
					catch(Win32Exception wx)
					{
						if (errorHandling)
						{
							Win32Exception ex = new Win32Exception(wx.Message, wx);
							throw ex;
						}
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}
	}
}
