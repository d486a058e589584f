/*
 * Keeps the current player's identity and two persisted records, game data and system data, loaded
 * and written through SaveManager. When the manager is created it logs out, and both login and
 * logout reload the records from storage, so the AccountGameData and AccountSystemData fields are
 * replaced on each change of state. Records are stored under the local id from PlayerPrefs, with a
 * second copy under that key plus "Last" that stands in when the main record is missing, empty or
 * fails to load. The Save overloads write the current fields back under the main key.
 */
using System;
using Framework;
using Framework.Save;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

public class Account : MgrBase<Account>
{

    public string UserID
    {
        // Logged in, this is the login token; otherwise it is the device-local id, which is
        // created on first use.
        get { return IsLogin ? Token : LocalId; }
    }
    public string LocalId
    {
        get
        {
            // LocalUserID is null after SetLogout, so the next read reloads it from PlayerPrefs
            // instead of keeping an old value.
            if (LocalUserID == null)
                LoadLocalUserID();
            return LocalUserID;
        }
    }

    string SaveToken
    {
        // Save keys come from LocalId whether or not a login token is set, so login and logout
        // load the same records on one device.
        get { return LocalId; }
    }
    public string LocalUserID { get; private set; }
    public int LoginChannel { get; private set; }
    public bool IsLogin { get; private set; }
    public string Token { get; private set; }
    public AccountGameData AccountGameData;
    public AccountSystemData AccountSystemData;
    private const bool SAVE_SINGE_MODEL = true;
    const string LastTable = "Last";
    
    static string LastSaveToken(string table)
    {
        // For example, the key "abc" yields "abcLast" for the backup copy.
        return table + LastTable;
    }

    protected sealed override void  OnCreateMgr()
    {
        SetLogout();
    }
    public void SetLogin(string token, int channel)
    {
        Token = token;
        LoginChannel = channel;
        IsLogin = true;
        LoadLocalSaves();
    }

    public void SetLogout()
    {
        Token = null;
        LocalUserID = null;
        LoginChannel = -1;
        IsLogin = false;
        LoadLocalSaves();
    }

    void LoadLocalUserID()
    {
        if (PlayerPrefs.HasKey("LOCALUSERID"))
        {
            LocalUserID = PlayerPrefs.GetString("LOCALUSERID");
            return;
        }
        // On first run on this device a new GUID becomes the id and is stored under LOCALUSERID,
        // so later runs reuse it.
        LocalUserID = Guid.NewGuid().ToString();
        PlayerPrefs.SetString("LOCALUSERID", LocalUserID);
    }
    void LoadLocalSaves()
    {

        if (SaveManager.Instance.HasSave(SaveData.AccountGameData, SaveToken))
        {
            try
            {
                AccountGameData = SaveManager.Instance.Load<AccountGameData>(SaveData.AccountGameData, SaveToken);
                // A readable main record is copied over the backup. An empty one is replaced by
                // the backup instead, and the backup is left as it was.
                if (AccountGameData == null || AccountGameData.IsNull())
                    AccountGameData = SaveManager.Instance.Load<AccountGameData>(SaveData.AccountGameData, LastSaveToken(SaveToken));
                else
                    SaveManager.Instance.Save(SaveData.AccountGameData, AccountGameData, LastSaveToken(SaveToken));
            }
            catch (Exception e)
            {
                Debug.LogError("主存档异常！激活备份存档 " + e);
                AccountGameData = SaveManager.Instance.Load<AccountGameData>(SaveData.AccountGameData, LastSaveToken(SaveToken));
            }
        }
        else if (SaveManager.Instance.HasSave(SaveData.AccountGameData, LastSaveToken(SaveToken)))
        {
            AccountGameData = SaveManager.Instance.Load<AccountGameData>(SaveData.AccountGameData, LastSaveToken(SaveToken));
        }

        // If neither copy loaded, start with a fresh record and store it as the backup.
        if(AccountGameData==null)
        {
            AccountGameData = new AccountGameData();
            SaveManager.Instance.Save(SaveData.AccountGameData, AccountGameData, LastSaveToken(SaveToken));
        }

        if (SaveManager.Instance.HasSave(SaveData.AccountSystemData, SaveToken))
        {
            try
            {
                AccountSystemData = SaveManager.Instance.Load<AccountSystemData>(SaveData.AccountSystemData, SaveToken);
                if (AccountSystemData == null || AccountSystemData.IsNull())
                    AccountSystemData = SaveManager.Instance.Load<AccountSystemData>(SaveData.AccountSystemData, LastSaveToken(SaveToken));
                else
                    SaveManager.Instance.Save(SaveData.AccountSystemData, AccountSystemData, LastSaveToken(SaveToken));
            }
            catch (Exception)
            {
                AccountSystemData = SaveManager.Instance.Load<AccountSystemData>(SaveData.AccountSystemData, LastSaveToken(SaveToken));
            }
        }
        else if (SaveManager.Instance.HasSave(SaveData.AccountSystemData, LastSaveToken(SaveToken)))
        {
            AccountSystemData = SaveManager.Instance.Load<AccountSystemData>(SaveData.AccountSystemData, LastSaveToken(SaveToken));
        }

        if (AccountSystemData == null)
        {
            AccountSystemData = new AccountSystemData();
            SaveManager.Instance.Save(SaveData.AccountSystemData, AccountSystemData, LastSaveToken(SaveToken));
        }
            

        // NullCheck runs only after the fields are assigned, because it can save through
        // Account.Instance, which writes these same fields. Both records are then written under
        // the main key.
        AccountGameData.NullCheck();
        AccountSystemData.NullCheck();
        
        SaveManager.Instance.Save(SaveData.AccountGameData, AccountGameData, SaveToken);
        SaveManager.Instance.Save(SaveData.AccountSystemData, AccountSystemData, SaveToken);
    }
    public void Save()
    {
        SaveManager.Instance.Save(SaveData.AccountGameData, AccountGameData, SaveToken);
        SaveManager.Instance.Save(SaveData.AccountSystemData, AccountSystemData, SaveToken);
    }
    public void Save(SaveData saveData)
    {
        switch (saveData)
        {
            case SaveData.AccountGameData:
                SaveManager.Instance.Save(SaveData.AccountGameData, AccountGameData, SaveToken);
                break;
            case SaveData.AccountSystemData:
                SaveManager.Instance.Save(SaveData.AccountSystemData, AccountSystemData, SaveToken);
                break;
        }
    }

    /// <summary>
    /// 处理离线时间：保存游戏数据
    /// </summary>
    public void OfflineControl(TimeSpan offlineTimeSpan)
    {
        MgrBase<Account>.Instance.Save(SaveData.AccountGameData);
    }
}
