/*
 * Asks Android for external storage read and write permissions through one lazily created shared
 * instance. InitiatePermissionsUsage checks whether write permission is already granted and, if
 * not, requests both permissions and logs the result. On other platforms the check reports
 * granted, so no request is made.
 */
using UnityEngine;

public class AndroidPermissionsUsage
{
    private const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    private const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

    private static AndroidPermissionsUsage _instance;
    /// <summary>
    /// Both permissions go out in one request, even though only write is checked.
    /// </summary>
    private string[] permissionNames = new string[] { WRITE_STORAGE_PERMISSION, READ_STORAGE_PERMISSION };

    private AndroidPermissionsUsage() { }
    public static AndroidPermissionsUsage Instance
    {
        get
        {
            // Created on first access, and the same instance is returned afterwards.
            if (_instance == null)
                _instance = new AndroidPermissionsUsage();

            return _instance;
        }
    }

    public void InitiatePermissionsUsage()
    {
        if(!CheckPermissions())
            AskForGrantPermissions();
    }

    private bool CheckPermissions()
    { 
        if (Application.platform == RuntimePlatform.Android)
            return AndroidPermissionsManager.IsPermissionGranted(WRITE_STORAGE_PERMISSION);
        else
            return true;
    }

    private void AskForGrantPermissions()
    {        
        // The callbacks only log the outcome; nothing else reacts to a grant or denial.
        AndroidPermissionsManager.RequestPermission(permissionNames, new AndroidPermissionCallback(
            grantedPermission => {
                Debug.Log("permissions granted");
            },
            deniedPermission => {
                Debug.Log("permissions denied");
            }));
    }
}
