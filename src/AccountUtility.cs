/*
 * Turns semicolon-separated server replies into Account fields and creates guest accounts. Guest
 * creation and login parsing also copy the username onto PhotonNetwork.player.name, so the network
 * name matches the account. Parsing relies on the field count and number formats, so a short or
 * malformed reply throws.
 */
using System;
using UnityEngine;
public static class AccountUtility
{
    public static void GenerateGuest()
    {
        Account account = new Account {
            IsGuest = true, username = "Guest" + UnityEngine.Random.Range(1, 9999) };
        PhotonNetwork.player.name = account.username;
        Authentication.instance.MyAccount = account;
    }
    public static void ParseAccountData(Account account, string data)
    {
        string[] fields = data.Split(';');
        // Field 0 is never read, and a reply with fewer than seven fields throws
        // IndexOutOfRangeException.
        account.token = fields[1];
        account.username = fields[2];
        account.level = Int32.Parse(fields[3]);
        // Invariant culture means experience must use a dot decimal, which is how _PushProgress
        // sends it.
        account.experience = float.Parse(fields[4], System.Globalization.CultureInfo.InvariantCulture);
        account.kills = Int32.Parse(fields[5]);
        account.deaths = Int32.Parse(fields[6]);
        PhotonNetwork.player.name = account.username;
            }
    public static void ParseRankingData(Account account, string data)
    {
        string[] fields = data.Split(';');
        account.PositionInRanking = Int32.Parse(fields[0]);
        account.level = Int32.Parse(fields[1]);
        account.username = fields[2];
        account.kills = Int32.Parse(fields[3]);
        account.deaths = Int32.Parse(fields[4]);
    }
    public static bool IsEnoughLevel(Account account, int requiredLevel)
    {
        if(account.level>=requiredLevel)
        {
            return true;
        }
        return false;
    }
}
