/*
 * Base for JSON configs whose download location comes from Firebase Remote Config. Data starts
 * from GenerateDefaultData. LoadCached replaces it with the last JSON stored in PlayerPrefs.
 * Synchronize fetches fresh JSON, parses it and stores it as the new cache. IsValidData tells
 * whether data came from parsed JSON rather than the defaults.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[Serializable]
public abstract class RemoteConfigJson<T>
{
    public RemoteConfigJson()
    {
        // This calls the subclass's GenerateDefaultData before the subclass constructor body runs,
        // so overrides must not depend on state set there.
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
            // The closed generic type name includes T, so each config type gets its own
            // PlayerPrefs entry.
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
            return PlayerPrefs.GetString(this.PlayerPrefsKey, null);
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
            Debug.Log(this.PlayerPrefsKey + " local:\n" + cache);
        return this;
    }

    public RemoteConfigJson<T> ClearCache()
    {
        this.Cache = null;
        return this;
    }

    public RemoteConfigJson<T> Synchronize()
    {
        FirebaseInit.InitRemoteConfig();
        // The remote value is split into URLs. The first is tried with Timeout, and the second
        // only if the first fails, so the value needs at least two entries.
        string[] all = URL.SplitAll(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(this.FirebaseKey, null).StringValue);
        // CatchIgnore swallows the error and completes, so a failed request never reaches
        // ProcessRawData.
        ObservableWWW.Get(all[0]).Timeout(TimeSpan.FromSeconds(this.Timeout)).CatchIgnore((Exception ex) =>
        {
            if (ex is WWWErrorException)
                this.PrintException((WWWErrorException)ex);
            ObservableWWW.Get(all[1]).CatchIgnore((WWWErrorException ex2) => this.PrintException(ex2)).Subscribe(rawData => this.ProcessRawData(rawData));
        }).Subscribe(rawData => this.ProcessRawData(rawData));
        return this;
    }

    protected virtual void ParseRawData(string rawData)
    {
        if (!string.IsNullOrEmpty(rawData))
        {
            // Exceptions from FromJson propagate from here; ProcessRawData catches them, but
            // LoadCached does not.
            this.data = JsonUtility.FromJson<T>(rawData);
            this.IsValidData = this.data != null;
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
                // The cache is written only after a parse that didn't throw, so malformed JSON
                // never replaces the stored copy.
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
        Debug.LogError(ex.RawErrorMessage);
        if (ex.HasResponse)
            Debug.LogError(ex.StatusCode);
        foreach (KeyValuePair<string, string> header in ex.ResponseHeaders)
        {
            Debug.LogError(header.Key + ":" + header.Value);
        }
    }
}
