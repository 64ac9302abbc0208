/*
 * Registers itself as the sharing handler and forwards each Share call to a NativeShare instance
 * created in Awake, setting title and text first.
 */
using UnityEngine;
using BundleFramework.Sharing;

public class NativeShareImpl : SharingMB, ISharingHandler {

    NativeShare nativeShare;

    public override ISharingHandler Handler
    {
        get
        {
            return this;
        }
    }

    void Awake() {
        nativeShare = new NativeShare();
    }

    public void Share(string title, string message)
    {
        nativeShare.SetTitle(title);
        nativeShare.SetText(message);
        nativeShare.Share();
    }
}
