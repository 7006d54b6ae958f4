public class PowerupLoader {
	public static PowerUpItem LoadPowerupData(int id) {
		switch (id) {
			case 0:
			{
				PowerUpItem item = new PowerUpItem(id, "Magnet", "Magnet something...");
				item.LoadData();
				return item;
			}
			case 2:
			{
				PowerUpItem item = new PowerUpItem(id, "Slow motion", "Slow motion something...");
				item.LoadData();
				return item;
			}
			case 1:
			{
				PowerUpItem item = new PowerUpItem(id, "Shield", "Shield your car...");
				item.LoadData();
				return item;
			}
			case 3:
			{
				PowerUpItem item = new PowerUpItem(id, "Key", "Open gate");
				item.LoadData();
				return item;
			}
		}

		return null;
	}

	public static PowerUpItem[] LoadAllPowerupData() {
		PowerUpItem[] items = new PowerUpItem[4];
		for (int i = 0; i < 4; i++) {
			items[i] = LoadPowerupData(i);
		}

		return items;
	}
}
