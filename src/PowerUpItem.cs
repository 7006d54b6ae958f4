/*
 * Holds one power-up's identity and owned count, stored in encrypted prefs under "powerup.count."
 * plus its id.
 */
using UnityEngine;

public class PowerUpItem {
	public int id;
	public string name;
	public int count;
	public string description;

	public PowerUpItem(int id, string name, string description) {
		this.id = id;
		this.name = name;
		this.description = description;
	}
		
	public void LoadData() {
		count = EncryptedPlayerPrefs.GetInt("powerup.count." + id);
	}

	public void SaveData() {
		EncryptedPlayerPrefs.SetInt("powerup.count." + (id), count);
		PlayerPrefs.Save();
		// Saving broadcasts M_POWERUP so listeners can refresh after the count changes.
		Messenger.Broadcast(Constants.M_POWERUP);
	}
}
