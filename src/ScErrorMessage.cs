/*
 * Holds a save file's name with the error messages gathered for it, and lets callers log every
 * message or read only the newest one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScErrorMessage {

    private string saveFileName = string.Empty;
    private List<string> errorMessages = new List<string>();

    public ScErrorMessage(string saveFileNm, List<string> errorMess) {
        saveFileName = saveFileNm;
        // Stores the caller's list itself, not a copy, so later changes to that list show up here.
        errorMessages = errorMess;
    }

    /// <summary>
    /// Logs all error messages to the console. 
    /// </summary>
    public void LogAllErrors() {
        for(int a = 0; a < errorMessages.Count; a++) {
            Debug.Log("SAVE FILE ERROR: " + saveFileName + " ERROR MESSAGE: " + errorMessages[a]);
        }
    }

    /// <summary>
    /// Returns the last error message. 
    /// </summary>
    /// <returns></returns>
    public string GetLastErrorMessage() {
        if(errorMessages.Count > 0) {
            return errorMessages[errorMessages.Count - 1];
        }

        return string.Empty;
    }

    public string GetSaveFileName() {
        return saveFileName;
    }


}
