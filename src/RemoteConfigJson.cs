using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[Serializable]
public abstract class RemoteConfigJson<T>
{
    public RemoteConfigJson()
    {
        this.data = this.GenerateDefaultData();
    }

    public bool IsValidData { get; private set; }

    protected T data { get; private set; }

    protected virtual float Timeout
    {
        get
        {
            return 5f;
        }
    }

    private string PlayerPrefsKey
    {
        get
        {
            return typeof(RemoteConfigJson<T>).FullName;
        }
    }

    public abstract string FirebaseKey { get; }

    public abstract string FirebaseDefaultValue { get; }

    protected abstract T GenerateDefaultData();

    private string Cache
    {
        get
        {
            return PlayerPrefs.GetString(this.PlayerPrefsKey, (string)null);
        }
        set
        {
            PlayerPrefs.SetString(this.PlayerPrefsKey, value);
        }
    }

    public RemoteConfigJson<T> LoadCached()
    {
        string cache = this.Cache;
        this.ParseRawData(this.Cache);
        if (Initializer.Debug && !string.IsNullOrEmpty(cache))
            Debug.Log((object)(this.PlayerPrefsKey + " local:\n" + cache));
        return this;
    }

    public RemoteConfigJson<T> ClearCache()
    {
        this.Cache = (string)null;
        return this;
    }

    public RemoteConfigJson<T> Synchronize()
    {
        FirebaseInit.InitRemoteConfig();
        string[] all = URL.SplitAll(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(this.FirebaseKey, (string)null).StringValue);
        ObservableExtensions.Subscribe<string>(Observable.CatchIgnore<string, Exception>(Observable.Timeout<string>(ObservableWWW.Get(all[0], (Dictionary<string, string>)null, (UniRx.IProgress<float>)null), TimeSpan.FromSeconds((double)this.Timeout)), (Action<Exception>)(ex =>
        {
            if (ex is WWWErrorException)
                this.PrintException((WWWErrorException)ex);
            ObservableExtensions.Subscribe<string>(Observable.CatchIgnore<string, WWWErrorException>(ObservableWWW.Get(all[1], (Dictionary<string, string>)null, (UniRx.IProgress<float>)null), (Action<WWWErrorException>)(ex2 => this.PrintException(ex2))), (Action<string>)(rawData => this.ProcessRawData(rawData)));
        })), (Action<string>)(rawData => this.ProcessRawData(rawData)));
        return this;
    }

    protected virtual void ParseRawData(string rawData)
    {
        if (!string.IsNullOrEmpty(rawData))
        {
            this.data = JsonUtility.FromJson<T>(rawData);
            this.IsValidData = (object)this.data != null;
        }
        else
            this.IsValidData = false;
    }

    protected virtual bool ProcessRawData(string rawData)
    {
        if (!string.IsNullOrEmpty(rawData))
        {
            try
            {
                this.ParseRawData(rawData);
                this.Cache = rawData;
                return true;
            }
            catch (Exception ex)
            {
                if (Initializer.Debug)
                    Debug.LogException(ex);
            }
        }
        return false;
    }

    private void PrintException(WWWErrorException ex)
    {
        if (!Initializer.Debug)
            return;
        Debug.LogError((object)ex.RawErrorMessage);
        if (ex.HasResponse)
            Debug.LogError((object)ex.StatusCode);
        foreach (KeyValuePair<string, string> responseHeader in ex.ResponseHeaders)
        {
            KeyValuePair<string, string> header = responseHeader;
            Debug.LogError((object)(header.Key + ":" + header.Value));
        }
    }
}
