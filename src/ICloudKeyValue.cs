/*
 * Declares native iCloud key-value functions that are linked into the iOS player through
 * __Internal imports. In this code only getBuild calls a native function. The register and save
 * methods do nothing, and both load methods return an empty string.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/**
 * icloud key value store help class
 **/
public class ICloudKeyValue
{
	[DllImport ("__Internal")]
    private static extern void iCloudKV_Synchronize();
    [DllImport ("__Internal")]
    private static extern void iCloudKV_SetInt(string key, int value);
    [DllImport ("__Internal")]
    private static extern void iCloudKV_SetFloat(string key, float value);
    [DllImport ("__Internal")]
    private static extern void iCloudKV_SetString (string key, string value);
    [DllImport ("__Internal")]
    private static extern int iCloudKV_GetInt(string key);
    [DllImport ("__Internal")]
    private static extern float iCloudKV_GetFloat(string key);
    [DllImport ("__Internal")]
    private static extern string iCloudKV_GetString(string key);
    [DllImport ("__Internal")]
    private static extern void iCloudKV_Reset();
    [DllImport ("__Internal")]
    private static extern void registerForiCloudNotificatons();
    [DllImport ("__Internal")]
    private static extern string appVersion();
    [DllImport ("__Internal")]
    private static extern string build();

    /// <summary>
    /// Public and not readonly, so any caller can reassign this key.
    /// </summary>
    public static string CloudSaveKey = "Save";

    public static void registerICloud ()
    {
    }

	/// <summary>
	/// Returns an empty string whatever is stored, so callers see no cloud data.
	/// </summary>
	public static string loadFromICloud ()
    {
        return string.Empty;
	}

	public static string loadFromICloudWithKey (string key)
    {
        return string.Empty;
	}

	public static void saveIntoICloud (string data)
    {
	}

	public static void saveIntoICloudWithKey (string Key, string data)
    {
	}  
	/**
    * Gets the current build number of the application.
    * @returns Application build value as string.
    */ 
	public static string getBuild ()
    {
		// This calls the native build function directly, so it resolves only where the __Internal
		// symbol is linked, as in an iOS build; elsewhere the call fails at runtime.
		return build();  
	}
}
