// The DialogManager of both scenes and every dialog prefab it names, wired as the editor would.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds one set of dialog prefabs and hands the same set to every scene's DialogManager.
	/// Build fills the static fields and Create only reads them, so Build must run first; otherwise
	/// every slot of the new DialogManager is null.
	/// </summary>
	public static class Dialogs
	{
		/// <summary>
		/// Shared by Build and Create, so each DialogManager made by Create gets the very same
		/// prefab objects, not copies.
		/// </summary>
		static GameObject backdrop, playGame, winner, pause, treasureOpened, gate, notAvailable, shop, purchaseError, watchAds, quit, rate;

		/// <summary>The scene's DialogManager (a canvas), holding the prefabs made by Scenes.Register.</summary>
		public static GameObject Create()
		{
			GameObject go = Ui.Node("DialogManager", null);
			go.AddComponent<Canvas>();
			DialogManager dm = go.AddComponent<DialogManager>();
			dm.dialogBackgrop = backdrop;
			dm.dialogPlayGame = playGame;
			dm.dialogWinner = winner;
			dm.dialogPause = pause;
			dm.dialogTreasureOpened = treasureOpened;
			dm.dialogGate = gate;
			dm.dialogNA = notAvailable;
			dm.dialogShop = shop;
			dm.dialogPurchaseError = purchaseError;
			dm.dialogWatchAds = watchAds;
			dm.dialogQuitGame = quit;
			dm.dialogRateMe = rate;
			return go;
		}

		/// <summary>Makes the dialog prefabs; call inside Engine.BuildPrefabs.</summary>
		internal static void Build()
		{
			// The backdrop is a bare image with no dialog script and no buttons.
			backdrop = Ui.Image("backdrop", null).gameObject;

			// Each dialog below follows one pattern: make the root with its script, add the
			// children whose references the script keeps in fields, wire its buttons to the
			// script's own methods, then store the root's GameObject in the matching static field.
			DialogPlayGame play = Dialog<DialogPlayGame>("play_game");
			play.textLabel = Ui.Text("label", play.transform);
			play.stars = Stars(play.transform);
			Ui.DialogButton("play", play, "PLAY", play.play_onClick);
			Ui.DialogButton("close", play, null, play.ExitDialog);
			playGame = play.gameObject;

			DialogWinner win = Dialog<DialogWinner>("winner");
			Ui.Text("title", win.transform, "Level complete!");
			win.starsUI = Ui.Node("stars", win.transform).AddComponent<StarsUI>();
			win.starsUI.stars = Stars(win.starsUI.transform);
			// The fanfare's AudioSource is on its own child, and the dialog is given that child's
			// GameObject rather than the source itself.
			AudioSource fanfare = Ui.Node("sound", win.transform, false).AddComponent<AudioSource>();
			fanfare.clip = Ui.Clip("win");
			win.soundObject = fanfare.gameObject;
			Ui.DialogButton("replay", win, "REPLAY", win.resumeGame);
			Ui.DialogButton("close", win, "MENU", win.ExitDialog);
			winner = win.gameObject;

			DialogPause p = Dialog<DialogPause>("pause");
			Ui.Text("title", p.transform, "Paused");
			Ui.DialogButton("menu", p, "MENU", p.goToMenu);
			Ui.DialogButton("restart", p, "RESTART", p.doRestartGame);
			Ui.DialogButton("close", p, "RESUME", p.ExitDialog);
			pause = p.gameObject;

			DialogTreasureOpen t = Dialog<DialogTreasureOpen>("treasure_opened");
			t.textTitle = Ui.Text("title", t.transform);
			t.textToShow = Ui.Text("text", t.transform, "You got: ");
			// One entry per treasure kind the dialog can show; each entry's image comes from Item.
			t.ui_list = new[] {
				Item(t, TREASURE_ITEMS.MAGNET, "Magnet"), Item(t, TREASURE_ITEMS.SLOW_MOTION, "Slow motion"),
				Item(t, TREASURE_ITEMS.SHIELD, "Shield"), Item(t, TREASURE_ITEMS.KEY, "Key") };
			Ui.DialogButton("close", t, "OK", t.ExitDialog);
			treasureOpened = t.gameObject;

			DialogGate g = Dialog<DialogGate>("gate");
			Ui.Text("title", g.transform, "Collect more stars or wait");
			g.textMissingStars = Ui.Text("missing_stars", g.transform);
			g.textTimer = Ui.Text("timer", g.transform);
			// Only the ad button is kept in a field; the key and close buttons are just wired.
			g.buttonAds = Ui.DialogButton("watch_ad", g, "-4 HOURS", g.ShowRewardedAd);
			Ui.DialogButton("key", g, "USE KEY", g.doUnlock);
			Ui.DialogButton("close", g, null, g.ExitDialog);
			gate = g.gameObject;

			// These two have no script of their own, only a title and an OK button, so they share
			// Message.
			notAvailable = Message("not_available", "Not available yet");
			purchaseError = Message("purchase_error", "The store is not ready, try again later");

			DialogAds ads = Dialog<DialogAds>("watch_ads");
			Ui.Text("title", ads.transform, "Watch an ad to get a power-up");
			Ui.DialogButton("watch", ads, "WATCH", ads.doShowAds);
			Ui.DialogButton("close", ads, null, ads.ExitDialog);
			watchAds = ads.gameObject;

			DialogQuit q = Dialog<DialogQuit>("quit");
			Ui.Text("title", q.transform, "Quit the game?");
			Ui.DialogButton("quit", q, "QUIT", q.doQuitGame);
			Ui.DialogButton("close", q, "NO", q.ExitDialog);
			quit = q.gameObject;

			DialogRate r = Dialog<DialogRate>("rate");
			Ui.Text("title", r.transform, "Do you like the game? Rate it!");
			Ui.DialogButton("rate", r, "RATE", r.doRate);
			Ui.DialogButton("close", r, "LATER", r.ExitDialog);
			rate = r.gameObject;

			// Shop has tabs, sprites and purchasable items, so it is built by its own method.
			shop = Shop();
		}

		/// <summary>
		/// A root with no parent carrying T; returning the component lets callers reach both the
		/// script and its transform.
		/// </summary>
		static T Dialog<T>(string name) where T : Component
		{
			return Ui.Node(name, null).AddComponent<T>();
		}

		/// <summary>
		/// A dialog whose only contents are a title text and an OK button that closes it.
		/// </summary>
		static GameObject Message(string name, string text)
		{
			DialogExitImplementation d = Dialog<DialogExitImplementation>(name);
			Ui.Text("title", d.transform, text);
			Ui.DialogButton("close", d, "OK", d.ExitDialog);
			return d.gameObject;
		}

		/// <summary>
		/// Always three images, named star_1 to star_3 in order, under the given parent.
		/// </summary>
		static GameObject[] Stars(Transform parent)
		{
			return new[] { Ui.Image("star_1", parent).gameObject, Ui.Image("star_2", parent).gameObject, Ui.Image("star_3", parent).gameObject };
		}

		static ItemsToShow Item(DialogTreasureOpen dialog, TREASURE_ITEMS type, string description)
		{
			// The image is named after the enum value in lower case, e.g.
			// TREASURE_ITEMS.SLOW_MOTION gives "slow_motion".
			ItemsToShow item = new ItemsToShow(type, Ui.Image(type.ToString().ToLowerInvariant(), dialog.transform).gameObject);
			item.description = description;
			return item;
		}

		/// <summary>
		/// Index order matters: tab i, and the sprite set given to the panel, both come from
		/// kinds[i].
		/// </summary>
		static readonly string[] kinds = { "magnet", "shield", "slowmo", "key" };

		static GameObject Shop()
		{
			UIShopPanel s = Dialog<UIShopPanel>("shop");
			UITabManager tabs = s.gameObject.AddComponent<UITabManager>();
			GameObject tabRow = Ui.Node("tabs", s.transform);
			// onTabs and offTabs are parallel arrays of length 4, indexed like kinds.
			tabs.onTabs = new GameObject[4];
			tabs.offTabs = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				tabs.onTabs[i] = Ui.Image("tab_" + kinds[i] + "_on", tabRow.transform).gameObject;
				// The off tab is the clickable one; it calls changeTab with this loop's i, e.g.
				// the third tab calls changeTab(2). The on tab is a plain image.
				tabs.offTabs[i] = Ui.Button("tab_" + kinds[i], tabRow.transform, null, s.clickSound, Ui.Call(tabs, "changeTab", i)).gameObject;
			}
			// The tab row is the only object listed to hide and the warning text the only one
			// listed to show.
			s.hideInNoChange = new[] { tabRow };
			s.textWarning = Ui.Text("warning", s.transform);
			s.showInNoChange = new[] { s.textWarning.gameObject };
			s.indicatorImage = Ui.Image("indicator", s.transform);
			// The indicator image also carries a PowerupHUD, whose count text is a child of that
			// image.
			s.itemIndicator = s.indicatorImage.gameObject.AddComponent<PowerupHUD>();
			s.itemIndicator.textCount = Ui.Text("have", s.indicatorImage.transform);
			s.itemDescription = Ui.Text("description", s.transform);
			s.spritesMagnet = Sprites(kinds[0]);
			s.spritesShield = Sprites(kinds[1]);
			// kinds[2] is "slowmo", and its sprites go to spritesTime.
			s.spritesTime = Sprites(kinds[2]);
			s.spritesKey = Sprites(kinds[3]);
			// Four items, the last of them named item_ads.
			s.UIIAPs = new[] { ShopItem("item_1", s), ShopItem("item_2", s), ShopItem("item_3", s), ShopItem("item_ads", s) };
			Ui.DialogButton("close", s, null, s.ExitDialog);
			return s.gameObject;
		}

		static Sprite[] Sprites(string kind)
		{
			Sprite[] sprites = new Sprite[4];
			// Names run from 1, e.g. kind "shield" gives shield_1 to shield_4.
			for (int i = 0; i < sprites.Length; i++) sprites[i] = Ui.Sprite(kind + "_" + (i + 1));
			return sprites;
		}

		static UIShopItem ShopItem(string name, UIShopPanel shopPanel)
		{
			// A text-less button under the panel; the UIShopItem and all its images and texts
			// belong to that button.
			Button b = Ui.Button(name, shopPanel.transform, null);
			UIShopItem item = b.gameObject.AddComponent<UIShopItem>();
			item.bigImage = Ui.Image("image", b.transform);
			item.smallImage = Ui.Image("icon", b.transform);
			item.textCount = Ui.Text("count", b.transform);
			item.objDiscount = Ui.Image("discount_badge", b.transform).gameObject;
			item.textDiscount = Ui.Text("discount", b.transform);
			item.textPrice = Ui.Text("price", b.transform);
			return item;
		}
	}
}
