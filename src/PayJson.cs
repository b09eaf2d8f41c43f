/*
 * Serializable purchase payloads. The Apple and Google request bodies share sid, uid, code and
 * role_name, GooglePayload pairs the purchase json with its signature, and IAPReceipts holds a
 * store, a transaction id and a payload.
 */
using System;

[Serializable]
public struct AppleSendJson
{
    public string sid;
    public string uid;
    public string code;
    public string role_name;
    public string receipt;
}

[Serializable]
public struct GooglePayload
{
    public string json;
    public string signature;
}

[Serializable]
public struct GoogleSendJson
{
    public string sid;
    public string uid;
    public string code;
    public string role_name;
    public string purchase_data;
    public string receipt;
}

[Serializable]
public struct IAPReceipts
{
    public string Store;
    public string TransactionID;
    public string Payload;
}
