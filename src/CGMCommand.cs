/*
 * Registers developer console commands with DebugConsole and implements their handlers. Init must
 * run first; it binds each command name to a Priority level and to a static method that gets the
 * words typed after the name as args and returns a reply string, empty for several. Handlers work
 * on the shared CGameApp.App object and its gameinfo save data, toggle flags such as FPS display,
 * ads and AutoFire, or copy save files between persistentDataPath and a device folder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class CGMCommand
{
	public enum Priority
	{
		NORMAL = 0,
		LV1,
		LV2,

		NUM
	}

	public CGMCommand()
	{
	}

	/// <summary>
	/// Each call pairs a typed command name with a Priority level and a handler, and every handler
	/// has the same shape: string[] args in, string out.
	/// </summary>
	public static void Init()
	{
	//第二個參數指GM開放權限的優先度
		DebugConsole.RegisterCommand("money", (int)Priority.LV2, AddMoney );
		DebugConsole.RegisterCommand("diamond", (int)Priority.LV2, SetDiamond );
		DebugConsole.RegisterCommand("addebug", (int)Priority.LV1, ADDebug );
		DebugConsole.RegisterCommand("iapmoney", (int)Priority.NORMAL, DisplayPurchaseMoney );
		DebugConsole.RegisterCommand("cleariapmoney", (int)Priority.LV1, ClearPurchaseMoney );
		DebugConsole.RegisterCommand("fps", (int)Priority.NORMAL, ShowFPS );
		DebugConsole.RegisterCommand("unlocklv", (int)Priority.LV2, UnlockLV );
		DebugConsole.RegisterCommand("upgrade", (int)Priority.LV2, Upgrade );
		DebugConsole.RegisterCommand("downgrade", (int)Priority.LV2, Downgrade );
		DebugConsole.RegisterCommand("transr", (int)Priority.NORMAL, ShowTransactionRecord );
		DebugConsole.RegisterCommand("ammo", (int)Priority.LV2, SetAmmo );
		DebugConsole.RegisterCommand("fbask", (int)Priority.LV1, FBAsk );
		DebugConsole.RegisterCommand("save", (int)Priority.LV2, Save );
		DebugConsole.RegisterCommand("load", (int)Priority.LV2, Load );
		DebugConsole.RegisterCommand("delsave", (int)Priority.LV2, DelSaveFile );
		DebugConsole.RegisterCommand("reset", (int)Priority.LV2, Reset );
		DebugConsole.RegisterCommand("cpout", (int)Priority.LV2, CopyOut );
		DebugConsole.RegisterCommand("cpin", (int)Priority.LV2, CopyIn );
		DebugConsole.RegisterCommand("ad", (int)Priority.LV2, ShowAD );
		DebugConsole.RegisterCommand("uuid", (int)Priority.NORMAL, Uuid );
		DebugConsole.RegisterCommand("playtime", (int)Priority.NORMAL, PlayTime );
		DebugConsole.RegisterCommand("density", (int)Priority.NORMAL, GetDensity );
        DebugConsole.RegisterCommand("autofire", (int)Priority.LV2, AutoFire);
		DebugConsole.RegisterCommand("debug1", (int)Priority.LV2, Debug1);
		DebugConsole.RegisterCommand("testflurry", (int)Priority.NORMAL, TestFlurry );


		//第一個參數不管指令後面加的任何字串, 都回傳此指令全局名字
		DebugConsole.RegisterGlobalCmd( GlobalCmdCallback );
	}



	static string Uuid( string[] args )
	{
		return String.Format("uuid: {0} ", UnityEngine.SystemInfo.deviceUniqueIdentifier.ToString()  );
	}

	static string AddMoney( string[] args )
	{
		if( args.Length == 0 )
		{
			return "command: money [num]";
		}
		return string.Empty;
	}

	static string SetDiamond( string[] args )
	{
		int num = 0;
		// With no argument num stays 0; negative input is clamped to 0, so "diamond -5" reports 0,
		// and non-numeric text makes int.Parse throw a FormatException.
		if( args.Length < 1 )
		{
		}
		else
		{
			num = int.Parse( args[0] );
			if( num < 0 )
				num = 0;
		}
		return string.Format("set diamond {0}", num );
	}

	static string ADDebug( string[] args )
	{
		// Flips the flag on the shared app and echoes the new value, so typing the command twice
		// restores the original state.
		CGameApp.App.ADDebug = !CGameApp.App.ADDebug;
		return string.Format( "addebug {0}", CGameApp.App.ADDebug );
	}

	static string DisplayPurchaseMoney( string[] args )
	{
		return string.Empty;
	}

	static string ClearPurchaseMoney( string[] args )
	{
		return "clear iap money record";
	}

	static string FBAsk( string[] args )
	{
		return string.Empty;
	}

	static string ShowFPS( string[] args )
	{
		CGameApp.App.FPSEnabled = !CGameApp.App.FPSEnabled;
		return string.Format("fps enable {0}", CGameApp.App.FPSEnabled );
	}

	static string UnlockLV( string[] args )
	{
		return string.Empty;
	}

	static string Upgrade( string[] args )
	{
		return "all upgrade ok";
	}

	static string Downgrade( string[] args )
	{
		return "all downgrade ok";
	}

	static string ShowTransactionRecord( string[] args )
	{
		CIAP.Inst.ShowTransactionRecord();
		return string.Empty;
	}

	static string SetAmmo( string[] args )
	{
		int num = 0;
		if( args.Length > 0 )
		{
			num = int.Parse( args[0] );
		}
		return string.Empty;
	}

	static string Reset( string[] args )
	{
		CGameApp.App.ResetGameInfo();
		return "reset ok";
	}

	static string DelSaveFile( string[] args )
	{
		int ret = CGameInfo.DeleteSaveFile();
		// DeleteSaveFile signals success with any result of 0 or more.
		if( ret >= 0 )
			return "delete save file ok";
		return "delete save file failed";
	}

	static string Save( string[] args )
	{
		// The first word after the command is the file name passed to gameinfo.Save; extra words
		// are ignored.
		if( args.Length > 0 )
		{
			CGameApp.App.gameinfo.Save( args[0] );
			return String.Format("save {0} ok", args[0] );
		}
		return "save [filename]";
	}

	static string Load( string[] args )
	{
		if( args.Length > 0 )
		{
			// Load reports success through its bool; the reply names the file either way.
			bool ret = CGameApp.App.gameinfo.Load( args[0] );
			if( ret )
				return String.Format("load {0} ok", args[0] );
			else
				return String.Format("load {0} fail", args[0] );
		}
		return "load [filename]";
	}

	static string CopyOut( string[] args )
	{
		if( args.Length > 0 )
		{
			// The source is the file in the app's persistent data folder; the destination depends
			// on the platform, and other platforms stop here with a message.
			string filepath = Application.persistentDataPath + "/" + args[0];
			string outfile = string.Empty;
			if( Application.platform == RuntimePlatform.Android )
			{
				outfile = "/mnt/sdcard/tmp/" + args[0];
			}
			else if( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				// Drops the last 5 characters of dataPath, then everything from the last slash on,
				// and appends Documents: for a dataPath of /x/y/App.app/Data this gives
				// /x/y/Documents/.
				string path = Application.dataPath.Substring( 0, Application.dataPath.Length - 5 );
				path = path.Substring( 0, path.LastIndexOf('/') ) + "/Documents/";
				outfile = path + args[0];
			}
			else
			{
				return "not support in this platform";
			}
			Debug.Log(String.Format("copy {0} to {1} ok", filepath, outfile ));
			// File.Copy overwrites an existing destination and throws if the source file is
			// absent, so the Exists check confirms the copy landed.
			File.Copy( filepath, outfile, true );
			if( File.Exists(outfile) )
				return String.Format("copy {0} to {1} ok", filepath, outfile );
			return String.Format("copy {0} to {1} fail", filepath, outfile );
		}
		return "cpout filename";
	}

	static string CopyIn( string[] args )
	{
		if( args.Length > 0 )
		{
			string filepath = Application.persistentDataPath + "/" + args[0];
			string outfile = string.Empty;
			if( Application.platform == RuntimePlatform.Android )
			{
				outfile = "/mnt/sdcard/tmp/" + args[0];
			}
			else if( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				string path = Application.dataPath.Substring( 0, Application.dataPath.Length - 5 );
				path = path.Substring( 0, path.LastIndexOf('/') ) + "/Documents/";
				outfile = path + args[0];
			}
			else
			{
				return "not support in this platform";
			}
			// Uses the same paths as CopyOut with the direction reversed: the device file
			// overwrites the persistent data copy.
			File.Copy( outfile, filepath, true );
			if( File.Exists(filepath) )
				return String.Format("copy {0} to {1} ok", outfile, filepath );
			return String.Format("copy {0} to {1} fail", outfile, filepath );
		}
		return "cpin filename";
	}

	static string PlayTime( string[] args )
	{
		return string.Empty;
	}

	static string GetDensity( string[] args )
	{
		return String.Format("density={0}", CGameApp.App.AD.GetDensity() );
	}

	static string ShowAD( string[] args )
	{
		// Toggles ads. When they are enabled, it removes them and saves AdFree true; otherwise it
		// creates them and saves AdFree false. The reply reports the state read back afterwards.
		if( CGameApp.App.IsADEnabled() )
		{
			CGameApp.App.RemoveAD();
			CGameApp.App.gameinfo.AdFree = true;
			CGameApp.App.gameinfo.Save();
			return String.Format("show ad {0}", CGameApp.App.IsADEnabled() );
		}
		CGameApp.App.CreateAD();
		CGameApp.App.gameinfo.AdFree = false;
		CGameApp.App.gameinfo.Save();
		return String.Format("show ad {0}", CGameApp.App.IsADEnabled() );
	}

    public static string AutoFire(string[] args)
    {
        CGameApp.App.gameinfo.AutoFire = !CGameApp.App.gameinfo.AutoFire;
        // With AutoFire on, game time runs 25 times faster; -1 is Unity's SleepTimeout.NeverSleep,
        // which keeps the screen awake in either state.
        if (CGameApp.App.gameinfo.AutoFire)
            Time.timeScale = 25;
        else
            Time.timeScale = 1;
        Screen.sleepTimeout = -1;//turn off power save
        return String.Format("autofire {0}", CGameApp.App.gameinfo.AutoFire);
    }

	public static string Debug1( string[] args )
	{
		CGameInfo info = CGameApp.App.gameinfo;
		// Zeros both diamond counters and the top score, then saves at once so the change
		// persists.
		info.IAPDiamond = 0;
		info.LevelDiamond = 0;
		info.TopScore = 0;
		info.Save();
		return String.Format("IAPDiamond and TopScore is zero now" );
	}

	public static string TestFlurry( string[] args )
	{
		Dictionary<string, string> testMap = new Dictionary<string, string>();
		testMap["Test123Argu1"] = "Test123ArguValue1";
		testMap["Test123Argu2"] = "Test123ArguValue2";
		testMap["Test123Argu3"] = "Test123ArguValue3";
		
		// Sends a fixed test event with three parameters to CFlurry.
		CFlurry.logEvent( "Test123", testMap, false );
		return String.Format("flurry log Test123 is done" );
	}

	/// <summary>
	/// Returns false only for the close and clear commands and true for any other name; priority
	/// and args are not read.
	/// </summary>
	static bool GlobalCmdCallback( string cmd, int priority, params string[] args )
	{
		if( cmd == "close" || cmd == "clear" )
			return false;
		return true;
	}
}
