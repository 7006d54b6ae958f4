/// <summary>
/// Builds PowerUpItem objects with fixed names and descriptions for the four known power-up ids and
/// loads each one's saved count. Unknown ids return null. LoadAllPowerupData fills indices 0 up to
/// COUNT minus 1 this way, so any index that matches no case stays null.
/// </summary>
public class PowerupLoader {
	public static PowerUpItem LoadPowerupData(int id) {
		switch (id) {
			case POWERUP.MAGNET:
			{
				PowerUpItem item = new PowerUpItem(id, "Magnet", "Magnet something...");
				item.LoadData();
				return item;
			}
			case POWERUP.SLOWMOTION:
			{
				PowerUpItem item = new PowerUpItem(id, "Slow motion", "Slow motion something...");
				item.LoadData();
				return item;
			}
			case POWERUP.SHIELD:
			{
				PowerUpItem item = new PowerUpItem(id, "Shield", "Shield your car...");
				item.LoadData();
				return item;
			}
			case POWERUP.KEY:
			{
				PowerUpItem item = new PowerUpItem(id, "Key", "Open gate");
				item.LoadData();
				return item;
			}
		}

		return null;
	}

	public static PowerUpItem[] LoadAllPowerupData() {
		PowerUpItem[] items = new PowerUpItem[POWERUP.COUNT];
		for (int i = 0; i < POWERUP.COUNT; i++) {
			items[i] = LoadPowerupData(i);
		}

		return items;
	}
}
