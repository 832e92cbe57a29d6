/*
 * Checks whether a device serial is well formed: IsFSKDevice rejects null, empty or
 * non-12-character input, then tests it against the serial pattern and logs the result.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class FSKDeviceInfoChecker
{
    private const string FILE_PATH_FOR_SN = "/snsn/sn.txt";
    private const string FILE_PATH_FOR_SN_TEST = "C:/test.txt";

    private const string RegFSKDeviceSN = "^([A-Z])([0-9A-HJ-NP-Z])([34])((0[1-9])|([1-4][0-9])|(5[0-3]))([0-9A-HJ-NP-Z]{3})(BF|F1|NT|A2)(0[1-4])";

    static string PathToRead
    {
        get
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            { return FILE_PATH_FOR_SN_TEST; }
            else
            { return FILE_PATH_FOR_SN; }
        }
    }

    public static bool IsFSKDevice(string sn)
    {
        int requiredLength = 12;
        if (string.IsNullOrEmpty(sn) || sn.Length != requiredLength)
        {
            return false;
        }

        bool result = CheckFSKByRex(sn);
        Debug.Log("FSK DEVICE CHECKED RESULT:" + result);

        return result;
    }

    //check by string rex
    public static bool CheckFSKByRex(string email)
    {
        Regex r = new Regex(RegFSKDeviceSN); 
        Match m = r.Match(email);
        if (!m.Success)
        {
            return false;
        }
        return true;
    }
}
