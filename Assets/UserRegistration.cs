/*
 * Plain serializable containers: ClientInfo holds a user's key, id, token and nickname strings,
 * while UserRegistration and UserLogin group the GameObjects of form fields.
 */
using UnityEngine;

[System.Serializable]
public class ClientInfo {
public string publicKey;
public string userId;
public string tokenId;
public string nickname;

}

[System.Serializable]
public class UserRegistration {
public GameObject email;
public GameObject nickname;
public GameObject password;
public GameObject repassword;

public GameObject phoneNumber;

}

[System.Serializable]
public class UserLogin {
public GameObject email;
public GameObject password;

}
