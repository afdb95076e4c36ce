/*
 * Drives the main menu's shop, deck setup, research queue, gem store and sale, and the pickup of
 * currency in a level, checking the profile's money and owned cards along with the labels, sounds
 * and modals shown. BootToMenu must run first in every shop test: it boots with an optional saved
 * profile, builds a small card catalogue into the card fields and hand-builds the menu, screen
 * prefabs and modals from text specs read by Tree. Tests then press buttons with SendMessage or
 * call the profile controller directly, and advance the engine with Frames so tweens and startup
 * code run between steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Money = OmniverseProfileController.Money;
using PurchaseError = OmniverseProfileController.PurchaseError;
using Currency = OmniverseProfileController.Currency;

/// <summary>
/// The shop and what is bought or kept with money: cards, the sale, the deck and its slots,
/// research, gems from the store and currency picked up.
/// </summary>
public class ShopTests : EngineTest
{
	/// <summary>
	/// Catalogue cards that tests buy or equip. BootToMenu creates them anew on each call, so a
	/// test may change their prices or flags without affecting another test.
	/// </summary>
	AlienCard m_xlr8, m_fourArms, m_heatblast;
	AttackCard m_a2, m_a2Pack5, m_a2Pack10;
	ConsumableCard m_hp50;
	ProtoToolCard m_pistol;
	TrinketCard m_magnet;
	MainMenuScreen m_menu;
	ModalsView m_modals;

	/// <summary>
	/// Maps a short type name to its type, for the component names in Tree specs; where two scanned
	/// types share a name, the one met last overwrites the earlier entry.
	/// </summary>
	static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

	static ShopTests()
	{
		// The three anchors pull in the assemblies of the engine, the UI and the game; an assembly
		// scanned twice only rewrites the same entries.
		foreach (Type anchor in new[] { typeof(GameObject), typeof(UISprite), typeof(ShopScreen) })
		{
			foreach (Type type in anchor.Assembly.GetTypes()) s_types[type.Name] = type;
		}
	}

	/// <summary>
	/// Only valid after Boot, since it reads the booted application entity.
	/// </summary>
	OmniverseApplication App { get { return OmniverseEntity.m_application; } }
	OmniverseProfile Profile { get { return App.Controller.Profile.Data; } }

	#region Scene
	/// <summary>
	/// Adds to p_root the objects one per line: a path of names from p_root ("." for p_root itself),
	/// then the components of the last one.
	/// </summary>
	static GameObject Tree(GameObject p_root, string p_spec)
	{
		// Blank lines are skipped, and tabs and carriage returns split words like spaces, so
		// indented verbatim specs work with either line ending. An unknown component name throws
		// KeyNotFoundException from s_types.
		foreach (string line in p_spec.Split('\n'))
		{
			string[] words = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// The first word is a slash path resolved through Node from p_root, or "." for p_root
			// itself; every later word is a component added to that object, in order.
			Transform node = words[0] != "." ? Node(p_root, words[0]).transform : p_root.transform;
			for (int i = 1; i < words.Length; i++) node.gameObject.AddComponent(s_types[words[i]]);
		}
		// Returning p_root lets callers chain GetComponent or hand the built root straight to
		// Program.Set.
		return p_root;
	}

	static T Get<T>(GameObject p_root, string p_path) where T : Component
	{
		// FindChild returns null for a missing path, so a wrong path fails here with a
		// NullReferenceException instead of returning null.
		return p_root.transform.FindChild(p_path).GetComponent<T>();
	}

	static T NewCard<T>(GameCardType p_category, string p_sprite, int p_credits, int p_gems) where T : GameCard
	{
		T card = ScriptableObject.CreateInstance<T>();
		// The object name and the sprite name are the same string, and the sprite assertions
		// compare against it, e.g. xlr8 in the new item modal.
		card.name = p_sprite;
		card.Category = p_category;
		card.Sprite = p_sprite;
		// Both amounts are always set. XLR8 gets 500 credits and no gems, while Four Arms gets no
		// credits and 40 gems, the amount the purchase rules test charges in gems.
		card.Price = new Money { Credits = p_credits, Gems = p_gems };
		return card;
	}

	/// <summary>
	/// Boots to the title scene of a returning player and puts in it what the menu scenes hold: the
	/// game view with the card catalogue, and the UI (main menu with its screen prefabs, modals).
	/// </summary>
	void BootToMenu(Action<OmniverseProfile> p_saved = null)
	{
		// These prefs are written before Boot, which loads the saved profile; a test that passes
		// p_saved then sees its values after boot, as the slot test does with 1000 credits.
		PlayerPrefs.SetInt("ShownParentsNotice", 1);
		if (p_saved != null)
		{
			OmniverseProfile saved = ScriptableObject.CreateInstance<OmniverseProfile>();
			saved.Money = new Money();
			saved.Reset();
			saved.PlayedTutorial = true;
			// p_saved runs after Reset and the tutorial flag, so its edits are what the JSON
			// stores.
			p_saved(saved);
			PlayerPrefs.SetString("OmniverseProfile", LitJson.JsonMapper.ToJson(saved));
		}
		Boot();

		m_xlr8 = NewCard<AlienCard>(GameCardType.AlienForm, "xlr8", 500, 0);
		m_xlr8.Type = CharacterType.XLR8;
		m_fourArms = NewCard<AlienCard>(GameCardType.AlienForm, "four_arms", 0, 40);
		m_fourArms.Type = CharacterType.FourArms;
		m_fourArms.SalePrice = new Money { Gems = 10 };
		// Blocked keeps Four Arms from being bought with gems until the profile lists it in
		// UnblockedCorruptedAliens, as the purchase rules test shows.
		m_fourArms.Blocked = true;
		m_fourArms.CorruptedDataFamily = CorruptedDataType.Silver;
		m_heatblast = NewCard<AlienCard>(GameCardType.AlienForm, "heatblast", 800, 0);
		m_heatblast.Type = CharacterType.Heatblast;
		m_heatblast.SalePrice = new Money { Gems = 5 };
		m_heatblast.CorruptedDataFamily = CorruptedDataType.Gold;
		// Heatblast's 60 is what the research test waits out: it is still missing after 59
		// one-second frames and owned after 61.
		m_heatblast.ResearchTime = 60;
		AttackCard a1 = NewCard<AttackCard>(GameCardType.Attack, "ben_a1", 100, 0);
		a1.Player = CharacterType.Ben10;
		a1.Type = AttackType.SpecialA1;
		a1.Quantity = 1;
		AttackCard rookA1 = NewCard<AttackCard>(GameCardType.Attack, "rook_a1", 100, 0);
		rookA1.Player = CharacterType.Rook;
		rookA1.Type = AttackType.SpecialA1;
		rookA1.Quantity = 1;
		m_a2 = NewCard<AttackCard>(GameCardType.Attack, "ben_a2", 200, 0);
		m_a2.Player = CharacterType.Ben10;
		m_a2.Type = AttackType.SpecialA2;
		m_a2.Quantity = 1;
		// The packs are copies of A2 with their own price and quantity. In the buying test,
		// OnBuyPack1Click takes 800 credits and adds five A2.
		m_a2Pack10 = Pack(m_a2, 1500, 10);
		m_a2Pack5 = Pack(m_a2, 800, 5);
		m_hp50 = NewCard<ConsumableCard>(GameCardType.Consumable, "hp50", 50, 0);
		m_hp50.Type = ConsumableCardType.Health;
		m_hp50.ID = ConsumableID.Hp50;
		m_hp50.Quantity = 1;
		m_hp50.CorruptedDataFamily = CorruptedDataType.Gold;
		m_hp50.ResearchTime = 30;
		ProtoToolCard whip = NewCard<ProtoToolCard>(GameCardType.ProtoTool, "whip", 0, 0);
		whip.Type = ProtoToolType.Whip;
		whip.CorruptedDataFamily = CorruptedDataType.Gold;
		m_pistol = NewCard<ProtoToolCard>(GameCardType.ProtoTool, "pistol", 300, 0);
		m_pistol.Type = ProtoToolType.Pistol;
		m_pistol.SalePrice = new Money { Gems = 4 };
		m_pistol.CorruptedDataFamily = CorruptedDataType.Bronze;
		m_magnet = NewCard<TrinketCard>(GameCardType.Trinket, "magnet", 0, 5);
		m_magnet.GenericTrinket = GenericTrinketID.MagnetMedal;
		m_magnet.CorruptedDataFamily = CorruptedDataType.Bronze;

		// Each research family: Gold holds Heatblast, Silver Four Arms, Bronze the rest.
		foreach (GameCard card in new GameCard[] { m_xlr8, a1, rookA1, m_a2, m_a2Pack5, m_a2Pack10, m_hp50, whip }) card.CorruptedDataFamily = CorruptedDataType.Bronze;
		// Set after the family loop; Four Arms is the Silver card, and the research test pays 90
		// gems to finish it.
		m_fourArms.ResearchTime = 90;

		GameObject game = new GameObject("game");
		// The game object stays inactive until the card lists and children are in place, so its
		// components do not wake before their data is set.
		game.SetActive(false);
		GameView view = game.AddComponent<GameView>();
		view.Card = game.AddComponent<GameCardView>();
		view.Card.AlienCardList = new List<GameCard> { m_xlr8, m_fourArms, m_heatblast };
		view.Card.AttackCardList = new List<GameCard> { a1, rookA1, m_a2, m_a2Pack10, m_a2Pack5 };
		view.Card.ConsumableCardList = new List<GameCard> { m_hp50 };
		view.Card.PrototoolCardList = new List<GameCard> { whip, m_pistol };
		view.Card.TrinketCardList = new List<GameCard> { m_magnet };
		// The research tests read the click and error sounds of the buying test from this effects
		// AudioSource.
		Tree(game, "environment EnvironmentView\nenvironment/effects EffectView AudioSource");
		game.SetActive(true);

		GameObject ui = new GameObject("ui");
		// The UI root is likewise inactive while the menu and modals are attached, and is
		// activated at the end.
		ui.SetActive(false);
		UIView uiView = ui.AddComponent<UIView>();
		GameObject menu = Tree(new GameObject("main_menu"), @"
			. MainMenuScreen UIEventListener
			left_anchor UIAnchor
			left_anchor/buttons UIPanel TweenPosition
			left_anchor/buttons/settings MenuButton
			right_anchor UIAnchor
			right_anchor/play TweenPosition
			right_anchor/buttons UIPanel TweenPosition
			right_anchor/buttons/deck_setup MenuButton
			right_anchor/buttons/azmuth MenuButton
			right_anchor/buttons/level_selection MenuButton
			right_anchor/buttons/achievements MenuButton
			right_anchor/buttons/achievements/alert UISprite TweenColor
			top_right_anchor UIAnchor
			top_right_anchor/pause_button UIImageButton TweenPosition
			top_right_anchor/pause_button/alert
			top_right_anchor/fullscreen_button UIButton TweenPosition
			top_right_anchor/audio_button UIButton TweenPosition
			top_left_anchor UIAnchor
			top_left_anchor/back
			screen UIPanel
			screen/center_anchor UIAnchor
			screen/center_anchor/scale/background_circuit MeshRenderer
			screen/header UIAnchor
			screen/header/content/money/credits UILabel
			screen/header/content/money/gems UILabel
			screen/header/content/screen_name/Label UILabel UILocalize
			_TransitionSprite UIAnchor UIStretch
			saving_gizmo");
		// The menu sits under ui, so activating the ui object wakes it together with the modals.
		menu.transform.parent = ui.transform;
		menu.transform.FindChild("screen/center_anchor/scale/background_circuit").renderer.sharedMaterial = new Material();
		m_menu = menu.GetComponent<MainMenuScreen>();
		// Screen prefabs go into the menu's private fields by name, in place of scene references;
		// the shop and deck screens come from ShopPrefab and DeckPrefab.
		Program.Set(m_menu, "m_title", Tree(Engine.CreatePrefab("title"), @"
			. TitleScreen
			logo TweenAlpha
			logo/logo UITexture
			buttons TweenAlpha
			buttons/center_menu
			buttons/center_menu_new_profile
			buttons/bottom_left_anchor UIAnchor
			buttons/bottom_right_anchor UIAnchor
			buttons/top_right_anchor/play_games").GetComponent<TitleScreen>());
		Program.Set(m_menu, "m_azmuthScreen", ShopPrefab());
		Program.Set(m_menu, "m_deckSetupScreen", DeckPrefab());

		GameObject modals = Tree(new GameObject("modals"), @"
			. ModalsView
			bg UIButton
			bg/frame
			generic_blocking GenericBlocking UIAnchor
			generic_blocking/content UIPanel TweenScale TweenAlpha
			generic_blocking/content/message UILabel UILocalize
			generic_blocking/content/ok/Label UILabel UILocalize
			generic_blocking/content/yes/Label UILabel UILocalize
			generic_blocking/content/no/Label UILabel UILocalize
			new_item NewItemModal UIAnchor
			new_item/content UIPanel TweenScale
			new_item/content/card_item UIPanel TweenAlpha
			new_item/content/card_item/img UISprite
			new_item/content/card_item/texture UITexture
			new_item/content/card_item/count UILabel
			new_item/content/new_alien_particle
			new_item/content/new_weapon_particle
			new_item/content/gem_particle
			buy_gems BuyGemsModal UIAnchor
			unlock_slot_confirmation CharacterSpeech UIAnchor
			unlock_slot_confirmation/content UIPanel TweenAlpha TweenPosition
			unlock_slot_confirmation/content/message UILabel
			unlock_slot_confirmation/content/close_btn UIButton
			unlock_slot_confirmation/content/confirm_btn
			unlock_slot_confirmation/content/price UILabel");
		// One BuyGemsSlot object is made per store product. The slot data below indexes
		// GemProducts 0 to 2, so that array needs at least three entries.
		for (int i = 0; i < Program.GemProducts.Length; i++)
		{
			Tree(Node(modals, "buy_gems/items/slot_" + i), @"
				. BuyGemsSlot
				amount UILabel
				price UILabel
				bonus UILabel
				total UILabel
				button UIButton");
		}
		// A slot's total is its amount plus its bonus: slot 1 shows 600 from 550 + 50, and buying
		// it adds that total to the gems.
		Program.Set(modals.transform.FindChild("buy_gems").GetComponent<BuyGemsModal>(), "m_gemSlots", new[]
		{
			new BuyGemsModal.GemSlotData { ID = Program.GemProducts[0], Amount = 100, Bonus = 0, Price = 0.99f },
			new BuyGemsModal.GemSlotData { ID = Program.GemProducts[1], Amount = 550, Bonus = 50, Price = 4.99f },
			new BuyGemsModal.GemSlotData { ID = Program.GemProducts[2], Amount = 1200, Bonus = 200, Price = 9.99f },
		});
		modals.transform.parent = ui.transform;
		// Each modal starts hidden, so tests can read activeSelf to see whether an action opened
		// or closed it.
		foreach (string path in new[] { "generic_blocking", "new_item", "buy_gems", "unlock_slot_confirmation" }) modals.transform.FindChild(path).gameObject.SetActive(false);
		m_modals = modals.GetComponent<ModalsView>();
		ui.SetActive(true);
		// Two frames let the newly active objects run their startup before any test step.
		Frames(2);
	}

	static AttackCard Pack(AttackCard p_card, int p_credits, int p_quantity)
	{
		// Instantiate copies the card, so the pack keeps A2's player, type and sprite while its
		// price and quantity change only on the copy.
		AttackCard pack = (AttackCard)UnityEngine.Object.Instantiate(p_card);
		pack.Price = new Money { Credits = p_credits };
		pack.Quantity = p_quantity;
		return pack;
	}

	/// <summary>
	/// The shop screen prefab with its card tile prefab.
	/// </summary>
	static ShopScreen ShopPrefab()
	{
		GameObject shop = Tree(Engine.CreatePrefab("azmuth_screen"), @"
			. ShopScreen UIAnchor
			content TweenPosition
			content/drag_panel TweenAlpha UIDragPanelContents
			bottom_anchor/center TweenPosition
			_buyConfirmation
			_buyConfirmation_single");
		foreach (string tab in new[] { "aliens", "proto_tool", "attacks", "consumables", "trinkets" })
		{
			Tree(Node(shop, "bottom_anchor/center/content/" + tab), ". MenuButton\nselected\nalert");
		}
		// Both buy confirmations start hidden; the buying test checks that BuyClick shows
		// _buyConfirmation and that a successful purchase hides it again.
		shop.transform.FindChild("_buyConfirmation").gameObject.SetActive(false);
		shop.transform.FindChild("_buyConfirmation_single").gameObject.SetActive(false);
		ShopItem item = Tree(Engine.CreatePrefab("shop_item"), @"
			. ShopItem TweenScale
			content UISprite
			item_name UILabel
			price UILabel
			currency UISprite
			amount_owned UILabel
			buy_btn UIButton").GetComponent<ShopItem>();
		Program.Set(shop.GetComponent<ShopScreen>(), "m_shopItem", item);
		Program.Set(shop.GetComponent<ShopScreen>(), "m_clickFX", new AudioClip { name = "fx_click" });
		Program.Set(shop.GetComponent<ShopScreen>(), "m_errorFX", new AudioClip { name = "fx_error" });
		return shop.GetComponent<ShopScreen>();
	}

	/// <summary>
	/// Shared tile specs, so a slot tile placed in the deck and the template prefab given to the
	/// screen have the same children.
	/// </summary>
	const string ItemTiles = @"
			. ItemTemplate TweenScale
			button UIButton
			amount/base UISprite
			amount/field UILabel
			content UISprite TweenColor
			equipped UILabel
			unlock_level UILabel";
	const string ConsumableTiles = @"
			. ConsumableTemplate TweenScale
			button UIButton
			content UISprite TweenColor
			base UISprite
			amount UILabel
			equipped UILabel
			unlock_level UILabel";
	const string GearTiles = @"
			. GearSlotView TweenScale
			icon UISprite
			equipped UILabel
			button UIButton";

	/// <summary>
	/// The deck setup screen prefab: its tabs with their deck tiles (three attack slots a hero, four
	/// consumable slots, three gear slots, the five alien slots) and the tile and details prefabs.
	/// </summary>
	static DeckSetupScreen DeckPrefab()
	{
		GameObject deck = Tree(Engine.CreatePrefab("deck_setup"), @"
			. DeckSetupScreen UIAnchor
			content/loadout
			content/consumables
			content/stats
			content/inventory
			content/aliens AlienSlotsView TweenPosition
			bottom_anchor/center/content/aliens/alert
			bottom_anchor/center/content/stats/alert");
		DeckSetupScreen screen = deck.GetComponent<DeckSetupScreen>();
		screen.AlienSlots = deck.GetComponentInChildren<AlienSlotsView>();
		// With i from 1 to 5 the names run slot_01 to slot_05, so a one-digit suffix always
		// follows the 0.
		for (int i = 1; i <= 5; i++)
		{
			Tree(Node(deck, "content/aliens/slots/slot_0" + i), @"
				. AlienSlotView TweenAlpha
				base UISprite
				alien/icon UISprite
				locked/level UILabel
				unlocked
				button");
		}
		screen.BenAttackList = new List<ItemTemplate>();
		screen.RookAttackList = new List<ItemTemplate>();
		screen.ConsumableList = new List<ConsumableTemplate>();
		screen.GearList = new List<GearSlotView>();
		// Four rounds: the attack and gear tiles take the first three, and the consumables take
		// all four.
		for (int i = 0; i < 4; i++)
		{
			if (i < 3)
			{
				screen.BenAttackList.Add(Tree(Node(deck, "content/loadout/ben_" + i), ItemTiles).GetComponent<ItemTemplate>());
				screen.RookAttackList.Add(Tree(Node(deck, "content/loadout/rook_" + i), ItemTiles).GetComponent<ItemTemplate>());
				GearSlotView gear = Tree(Node(deck, "content/stats/gear_" + i), GearTiles).GetComponent<GearSlotView>();
				// Gear tiles 0 and 1 belong to Ben10 and Rook, and tile 2 belongs to no character;
				// the deck test finds the magnet trinket in GearList[2].
				gear.p_character = new[] { CharacterType.Ben10, CharacterType.Rook, CharacterType.None }[i];
				screen.GearList.Add(gear);
			}
			screen.ConsumableList.Add(Tree(Node(deck, "content/consumables/slot_" + i), ConsumableTiles).GetComponent<ConsumableTemplate>());
		}
		// The template prefabs reuse the tile specs, so tiles built from them under
		// content/inventory have the layout Tile<T> searches for.
		Program.Set(screen, "m_itemTemplate", Tree(Engine.CreatePrefab("item"), ItemTiles).GetComponent<ItemTemplate>());
		Program.Set(screen, "m_consumableTemplate", Tree(Engine.CreatePrefab("consumable"), ConsumableTiles).GetComponent<ConsumableTemplate>());
		Program.Set(screen, "m_gearTemplate", Tree(Engine.CreatePrefab("gear"), GearTiles).GetComponent<GearSlotView>());
		Program.Set(screen, "m_deckItem", Tree(Engine.CreatePrefab("deck_item"), @"
			. DeckItem
			card_item/frame UISprite
			card_item/img UISprite
			gear_ben/frame UISprite
			gear_ben/img UISprite
			gear_rook/img UISprite
			consumables/img UISprite
			item_name UILabel
			item_info UILabel
			equip/label UILabel
			equip/background UISprite
			equip/background_unequip UISprite
			amount_owned UILabel TweenColor
			message UILabel
			check
			_base UISprite").GetComponent<DeckItem>());
		return screen;
	}

	/// <summary>
	/// Returns the header label as shown, zero padded to six digits, e.g. 200 credits reads 000200.
	/// </summary>
	string Header(string p_money)
	{
		return Get<UILabel>(m_menu.gameObject, "screen/header/content/money/" + p_money).text;
	}

	ShopItem Tile(GameCard p_card)
	{
		// Array.Find gives null when no tile holds p_card, so a caller's SendMessage on the result
		// would then throw.
		return Array.Find(m_menu.AzmuthLab.GetComponentsInChildren<ShopItem>(), x => x.m_card == p_card);
	}

	void OpenShop(string p_tab)
	{
		// The waits let the screen finish opening before the tab handler is sent, and let the
		// tab's tiles appear before the test reads them.
		m_menu.OnAzmuthClick();
		Frames(20);
		m_menu.AzmuthLab.SendMessage(p_tab);
		Frames(60);
	}
	#endregion

	#region Jobs
	[Fact]
	public void BuyingACardChargesItsPriceAndAddsIt()
	{
		BootToMenu();
		// Credits are set after boot: 800 go on the pack, leaving 200; a 500-credit XLR8 then
		// fails, and after a top-up to 600 it succeeds, leaving 100.
		Profile.Money.Credits = 1000;

		OpenShop("OnAttacksClick");
		ShopItem tile = Tile(m_a2);
		Assert.Equal("200", Get<UILabel>(tile.gameObject, "price").text);
		// Only three tiles show, although the attack list holds five cards.
		Assert.Equal(3, m_menu.AzmuthLab.GetComponentsInChildren<ShopItem>().Length);

		tile.SendMessage("BuyClick");
		Assert.True(m_menu.AzmuthLab.transform.FindChild("_buyConfirmation").gameObject.activeSelf);
		// This buys the 800-credit pack of five, so 1000 credits become 200 and five A2 are owned.
		m_menu.AzmuthLab.SendMessage("OnBuyPack1Click");
		Frames(2);

		Assert.Equal(200, Profile.Money.Credits);
		Assert.Equal(5, Profile.GetBen10AttackCardAmount(AttackType.SpecialA2));
		Assert.Equal("000200", Header("credits"));
		Assert.False(m_menu.AzmuthLab.transform.FindChild("_buyConfirmation").gameObject.activeSelf);

		m_menu.AzmuthLab.SendMessage("OnAliensClick");
		Frames(60);
		Tile(m_xlr8).SendMessage("BuyClick");
		m_menu.AzmuthLab.SendMessage("OnBuyUnitClick");
		Frames(2);
		// With 200 of the 500 credits the purchase fails. Nothing is charged or added, and the
		// error sound follows the earlier click sound.
		Assert.Equal(200, Profile.Money.Credits);
		Assert.DoesNotContain(CharacterType.XLR8, Profile.AlienForms);
		List<AudioClip> sounds = App.Game.Environment.Effect.audio.oneShots;
		Assert.Equal(new[] { "fx_click", "fx_error" }, sounds.ConvertAll(p_clip => p_clip.name));

		// The confirmation is still open after the failure, so a second OnBuyUnitClick retries
		// without a new BuyClick: 600 - 500 leaves 100.
		Profile.Money.Credits = 600;
		m_menu.AzmuthLab.SendMessage("OnBuyUnitClick");
		Frames(2);
		Assert.Equal(100, Profile.Money.Credits);
		Assert.Contains(CharacterType.XLR8, Profile.AlienForms);
		Assert.True(m_modals.NewItem.gameObject.activeSelf);
		Assert.Equal("xlr8", m_modals.NewItem.transform.FindChild("content/card_item/img").GetComponent<UISprite>().spriteName);
		Assert.False(Get<UIButton>(Tile(m_xlr8).gameObject, "buy_btn").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void GemsBoughtFromTheStoreAreAddedWithTheirBonus()
	{
		BootToMenu();
		GameObject blocking = m_modals._GenericBlocking.gameObject;

		// With no store products set up, the game offers no purchase, only the not-available
		// message with an OK button.
		m_menu.BuyGemsClick();
		Assert.True(blocking.activeSelf);
		Assert.Equal("gems_shop_not_available", Get<UILabel>(blocking, "content/message").text);
		Assert.True(blocking.transform.FindChild("content/ok").gameObject.activeSelf);
		blocking.SendMessage("OkClick");
		Frames(40);

		// Store prices arrive as strings, and the modal shows them as given instead of the float
		// prices of the slot data, as slot 1's label below confirms.
		GoogleIAB.SetUp(new GoogleSkuInfo(Program.GemProducts[0], "0,99 €"), new GoogleSkuInfo(Program.GemProducts[1], "4,99 €"), new GoogleSkuInfo(Program.GemProducts[2], "9,99 €"));
		Frames(31);
		m_menu.BuyGemsClick();
		Assert.Equal("shopItem_googlePlay_realMoney", Get<UILabel>(blocking, "content/message").text);
		blocking.SendMessage("YesClick");
		GameObject gems = m_modals.transform.FindChild("buy_gems").gameObject;
		Assert.True(gems.activeSelf);
		Assert.Equal("4,99 €", Get<UILabel>(gems, "items/slot_1/price").text);
		Assert.Equal("600", Get<UILabel>(gems, "items/slot_1/total").text);

		// A second tap while the store is taking the purchase (its handler put before the game's)
		// is dropped, so the purchase gets its one answer.
		OmniverseGoogleIAB billing = OmniversePurchaseController.Instance.GetComponent<OmniverseGoogleIAB>();
		Action<GooglePurchase> tap = p => gems.transform.FindChild("items/slot_1").SendMessage("BuyClick");
		billing.enabled = false;
		GoogleIABManager.purchaseSucceededEvent += tap;
		billing.enabled = true;
		gems.transform.FindChild("items/slot_1").SendMessage("BuyClick");
		// The purchase event is static, so the tap is taken off again before it can reach a later
		// purchase or test.
		GoogleIABManager.purchaseSucceededEvent -= tap;
		Frames(2);
		// The boot profile holds 11 gems, as the failed purchase test also expects, so slot 1's
		// 600 makes 611, shown as 000611. GemsPurchased counts only the bought 600.
		Assert.Equal(11 + 600, Profile.Money.Gems);
		Assert.Equal(600, Profile.GemsPurchased);
		Assert.False(gems.activeSelf);
		Assert.True(m_modals.NewItem.gameObject.activeSelf);
		Assert.Equal("000611", Header("gems"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSaleAfter200KillsOffersAnUnownedCardAtItsSalePrice()
	{
		BootToMenu();
		// 230 kills is past 200, so showing the sale takes 200 off the count, leaving the 30
		// asserted below.
		Profile.TotalEnemiesKilled = 230;
		// Owning Heatblast and the pistol leaves Four Arms as the only unowned card of the three
		// on sale.
		Profile.AlienForms.Add(CharacterType.Heatblast);
		Profile.ProtoTools.Add(ProtoToolType.Pistol);
		Profile.Money.Gems = 30;
		GameObject sale = Tree(new GameObject("sale"), @"
			. SaleScreen
			content UIPanel TweenScale TweenAlpha
			content/item_name UILabel
			content/price_before UILabel
			content/price_after UILabel
			content/off_percent UILabel
			content/card_item/texture UITexture");
		sale.GetComponent<SaleScreen>().CardsInSale = new List<GameCard> { m_heatblast, m_fourArms, m_pistol };
		// The sale is placed under the UI root beside the menu; two frames let it check the kill
		// count and fill its labels.
		sale.transform.parent = m_menu.transform.parent;
		Frames(2);

		Assert.Equal(30, Profile.TotalEnemiesKilled);
		// Before and after are Four Arms' 40-gem price and its 10-gem sale price, and 75% is (40 -
		// 10) / 40.
		Assert.Equal("40", Get<UILabel>(sale, "content/price_before").text);
		Assert.Equal("10", Get<UILabel>(sale, "content/price_after").text);
		Assert.Equal("75%", Get<UILabel>(sale, "content/off_percent").text);

		sale.SendMessage("BuyClick");
		Frames(10);
		// The 10-gem sale price comes off 30, leaving 20, and the header shows the new count at
		// once.
		Assert.Equal(20, Profile.Money.Gems);
		Assert.Contains(CharacterType.FourArms, Profile.AlienForms);
		Assert.Equal("000020", Header("gems"));
		Assert.False(sale.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Clicks a tile, then the equip button of the details it opens.
	/// </summary>
	void Equip(Component p_tile)
	{
		p_tile.SendMessage("OnClick");
		// The details panel is the DeckItem under the deck screen; the frames let it open before
		// its equip button is pressed, and the later frames let the equip settle.
		Frames(2);
		m_menu.DeckSetup.GetComponentInChildren<DeckItem>().SendMessage("OnEquipClick");
		Frames(20);
	}

	static T Tile<T>(DeckSetupScreen p_deck, Predicate<T> p_match) where T : Component
	{
		// Only tiles under content/inventory are searched, so slot tiles of the same type in the
		// loadout, consumables or stats are not matched.
		return Array.Find(p_deck.transform.FindChild("content/inventory").GetComponentsInChildren<T>(), p_match);
	}

	[Fact]
	public void DeckSetupEquipsWhatIsChosenInTheProfilesSlots()
	{
		BootToMenu();
		// Owned items are added after boot and before the deck screen opens, so its inventory can
		// list them.
		Profile.AlienForms.Add(CharacterType.XLR8);
		Profile.AddToBen10AttackCards(AttackType.SpecialA2, 3);
		Profile.ProtoTools.Add(ProtoToolType.Pistol);
		Profile.GenericTrinkets.Add(GenericTrinketID.MagnetMedal);
		m_menu.OnDeckSetupClick();
		Frames(20);
		DeckSetupScreen deck = m_menu.DeckSetup;

		deck.SendMessage("OnAliensButtonClick");
		Frames(2);
		// In a fresh profile the first alien slot is empty and the other four are locked; the
		// locked label of slot 2 reads 3.
		Assert.Equal(new[] { Slot.States.Empty, Slot.States.Locked, Slot.States.Locked, Slot.States.Locked, Slot.States.Locked }, deck.AlienSlots.SlotsList.ConvertAll(x => x.SlotState));
		Assert.Equal("3", Get<UILabel>(deck.AlienSlots.SlotsList[2].gameObject, "locked/level").text);
		// Pressing a locked slot opens the blocking modal with a warning instead of choosing the
		// slot.
		deck.AlienSlots.SlotsList[1].SendMessage("OnClick");
		Assert.Equal("text_LockedSlotWarning", Get<UILabel>(m_modals._GenericBlocking.gameObject, "content/message").text);
		deck.AlienSlots.SlotsList[0].SendMessage("OnClick");
		Frames(2);
		// The chosen slot's inventory lists XLR8 first; equipping it fills profile slot 0 and
		// shows XLR8's portrait sprite on the slot.
		Equip(deck.InventoryItems[0]);
		Assert.Equal(Slot.States.Filled, Profile.AlienSlots[0].State);
		Assert.Equal(CharacterType.XLR8, Profile.AlienSlots[0].Alien);
		Assert.Equal("xlr8_hp_portrait", Get<UISprite>(deck.AlienSlots.SlotsList[0].gameObject, "alien/icon").spriteName);

		// After returning from the alien slots, pressing Ben's first attack slot makes the
		// inventory list attack cards, where the A2 tile is found by its card.
		deck.SendMessage("OnReturnButtonClick");
		deck.BenAttackList[0].SendMessage("OnClick");
		Frames(2);
		Equip(deck.InventoryItems.Find(x => x.CurrentGameCard == m_a2));
		Assert.Equal(AttackType.SpecialA2, Profile.Ben10AttackSlots[0].Type);
		Assert.Equal("ben_a2", Get<UISprite>(deck.BenAttackList[0].gameObject, "content").spriteName);

		deck.SendMessage("OnConsumablesButtonClick");
		deck.ConsumableList[0].SendMessage("OnClick");
		Frames(2);
		Equip(Tile<ConsumableTemplate>(deck, x => x.Card == m_hp50));
		Assert.Equal(Slot.States.Filled, Profile.ConsumableSlots[0].State);
		Assert.Equal(ConsumableID.Hp50, Profile.ConsumableSlots[0].ID);

		// The stats tab holds the gear. The pistol becomes the current proto tool, and the magnet
		// becomes the current trinket and shows in gear tile 2.
		deck.SendMessage("OnStatsButtonClick");
		Frames(2);
		Equip(Tile<ItemTemplate>(deck, x => x.CurrentGameCard == m_pistol));
		Assert.Equal(ProtoToolType.Pistol, Profile.CurrentProtoTool);
		Equip(Tile<GearSlotView>(deck, x => x.Card == m_magnet));
		Assert.Equal(GenericTrinketID.MagnetMedal, Profile.CurrentGenericTrinket);
		Assert.Equal("magnet", Get<UISprite>(deck.GearList[2].gameObject, "icon").spriteName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnAvailableSlotIsBoughtAndBecomesEmpty()
	{
		// Xp 10 makes slot 1 Available rather than Locked as in a fresh profile, and the 1000
		// credits cover its 800 price.
		BootToMenu(p_saved => { p_saved.Xp = 10; p_saved.Money.Credits = 1000; });
		m_menu.OnDeckSetupClick();
		Frames(20);
		DeckSetupScreen deck = m_menu.DeckSetup;
		deck.SendMessage("OnAliensButtonClick");
		Frames(2);
		Assert.Equal(Slot.States.Available, deck.AlienSlots.SlotsList[1].SlotState);

		deck.AlienSlots.SlotsList[1].SendMessage("OnClick");
		CharacterSpeech confirmation = m_modals.UnlockSlotConfirmation;
		Assert.True(confirmation.gameObject.activeSelf);
		Assert.Equal("800", Get<UILabel>(confirmation.gameObject, "content/price").text);
		// Confirming charges 800 of the 1000 credits, leaving 200, and turns the slot Empty in
		// both the profile and the screen.
		confirmation.SendMessage("OnConfirmClick");
		Frames(2);

		Assert.Equal(Slot.States.Empty, Profile.AlienSlots[1].State);
		Assert.Equal(200, Profile.Money.Credits);
		Assert.Equal(Slot.States.Empty, deck.AlienSlots.SlotsList[1].SlotState);
		Assert.False(confirmation.gameObject.activeSelf);
		Assert.Equal("000200", Header("credits"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ResearchGrantsTheQueuedCardWhenItsTimeHasPassedOrItIsPaidFor()
	{
		// One Gold and one Silver data let each of those families be queued once.
		BootToMenu(p_saved =>
		{
			p_saved.Money.Credits = 3000;
			p_saved.Money.Gems = 100;
			p_saved.AddToCorruptedData(CorruptedDataType.Gold);
			p_saved.AddToCorruptedData(CorruptedDataType.Silver);
		});
		OmniverseProfileController controller = App.Controller.Profile;

		// Paid for half way, the queue leaves none of its time to the next research.
		Assert.Equal(PurchaseError.Success, controller.AddToResearchQueue(CorruptedDataType.Silver, Currency.Credit));
		Frames(30, 1f);
		// Queueing Silver cost 1000 credits (3000 to 2000, asserted below); finishing the queue
		// now takes 90 of the 100 gems and grants Four Arms.
		Assert.Equal(PurchaseError.Success, controller.PayToCompleteAllResearchs(Currency.Gem));
		Assert.Contains(CharacterType.FourArms, Profile.AlienForms);
		Assert.Equal(100 - 90, Profile.Money.Gems);
		Assert.Equal(2000, Profile.Money.Credits);

		// Queueing Gold costs 1500 credits (2000 to 500) and its one Gold data, and queues
		// Heatblast, the only Gold card.
		Assert.Equal(PurchaseError.Success, controller.AddToResearchQueue(CorruptedDataType.Gold, Currency.Credit));
		Assert.Equal(new GameCard[] { m_heatblast }, Profile.ResearchQueue);
		Assert.Equal(500, Profile.Money.Credits);
		Assert.Equal(0, Profile.GetCorruptedData(CorruptedDataType.Gold));
		// Heatblast's research time is 60, so the card is not yet owned after 59 one-second frames
		// but is after two more, and the queue is then empty.
		Frames(59, 1f);
		Assert.DoesNotContain(CharacterType.Heatblast, Profile.AlienForms);
		Frames(2, 1f);
		Assert.Contains(CharacterType.Heatblast, Profile.AlienForms);
		Assert.Empty(Profile.ResearchQueue);

		// With Heatblast owned, moving the magnet into Gold gives that family a card to research;
		// the 1500 credits pay the Gold queue price again, and gems finish it at once.
		m_magnet.CorruptedDataFamily = CorruptedDataType.Gold;
		Profile.AddToCorruptedData(CorruptedDataType.Gold);
		Profile.Money.Credits = 1500;
		Assert.Equal(PurchaseError.Success, controller.AddToResearchQueue(CorruptedDataType.Gold, Currency.Credit));
		Assert.Equal(PurchaseError.Success, controller.PayToCompleteCurrentResearch(Currency.Gem));
		Assert.Contains(GenericTrinketID.MagnetMedal, Profile.GenericTrinkets);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// The Azmuth lab screen, as a scene would hold it: the item grid, the side panel of the
	/// selected card and the tabs, with its card tile prefab.
	/// </summary>
	AzmuthScreen BuildAzmuth()
	{
		GameObject lab = Tree(new GameObject("azmuth"), @"
			left_anchor UIAnchor
			left_anchor/panel TweenPosition
			left_anchor/panel/buy_btn UIButton
			left_anchor/panel/items TweenPosition
			left_anchor/panel/items/drag_panel UIPanel UIDraggablePanel
			left_anchor/panel/items/drag_area UIDragPanelContents BoxCollider
			left_anchor/panel/amount_owned UILabel TweenColor
			left_anchor/panel/card_item TweenScale
			left_anchor/panel/card_item/img UISprite
			left_anchor/panel/card_item/frame UISprite
			left_anchor/panel/card_item/noise UISprite
			left_anchor/panel/price UILabel
			left_anchor/panel/credit_cube_icon UISprite
			left_anchor/panel/item_name UILabel
			left_anchor/panel/item_info UILabel
			bottom_anchor/center TweenPosition");
		foreach (string tab in new[] { "aliens", "proto_tool", "attacks", "consumables", "trinkets" })
		{
			Tree(Node(lab, "bottom_anchor/center/" + tab), ". MenuButton\nselected");
		}
		// The lab stays inactive until AzmuthScreen and its card template are set, so the screen
		// wakes with its template in place.
		lab.SetActive(false);
		lab.transform.parent = m_menu.transform.FindChild("screen");
		AzmuthScreen screen = lab.AddComponent<AzmuthScreen>();
		Program.Set(screen, "m_cardTemplate", Tree(Engine.CreatePrefab("shop_card"), @"
			. ShopItemTemplate TweenScale
			content UISprite
			amount UILabel
			unlock_level UILabel
			noise
			check
			selected
			buy_btn UIButton").GetComponent<ShopItemTemplate>());
		lab.SetActive(true);
		return screen;
	}

	[Fact]
	public void TheAzmuthLabListsItsCardsAndBuysTheSelectedOne()
	{
		BootToMenu(p_saved => p_saved.Money.Credits = 1000);
		AzmuthScreen lab = BuildAzmuth();
		Frames(1);
		// Show builds one tile per alien card in catalogue order, and the side panel starts on the
		// first card, XLR8 at 500.
		lab.Show();
		Frames(35);
		GameObject panel = lab.transform.FindChild("left_anchor/panel").gameObject;
		ShopItemTemplate[] tiles = lab.GetComponentsInChildren<ShopItemTemplate>();
		Assert.Equal(new GameCard[] { m_xlr8, m_fourArms, m_heatblast }, Array.ConvertAll(tiles, x => x.Card));
		// Tile 1 is Four Arms, the Blocked card, which shows its noise child.
		Assert.True(tiles[1].transform.FindChild("noise").gameObject.activeSelf);
		Assert.Equal("xlr8", Get<UISprite>(panel, "card_item/img").spriteName);
		Assert.Equal("500", Get<UILabel>(panel, "price").text);

		tiles[2].SendMessage("OnClick");
		Assert.Equal("800", Get<UILabel>(panel, "price").text);
		Assert.True(tiles[2].transform.FindChild("buy_btn").gameObject.activeSelf);
		// BuyClick on the lab buys the selected tile: 800 of the 1000 credits leaves 200, the tile
		// shows its check and the panel hides its buy button.
		lab.SendMessage("BuyClick");
		Frames(5);
		Assert.Equal(200, Profile.Money.Credits);
		Assert.Contains(CharacterType.Heatblast, Profile.AlienForms);
		Assert.True(tiles[2].transform.FindChild("check").gameObject.activeSelf);
		Assert.False(Get<UIButton>(panel, "buy_btn").gameObject.activeSelf);
		Assert.True(m_modals.NewItem.gameObject.activeSelf);
		Assert.Equal("000200", Header("credits"));
		Assert.Empty(Engine.exceptions);
	}
	#endregion

	#region Rules
	[Fact]
	public void PurchaseRulesRefuseWithoutChargingOrAdding()
	{
		BootToMenu(p_saved => { p_saved.Money.Credits = 1000; p_saved.Money.Gems = 50; p_saved.AlienForms.Add(CharacterType.XLR8); });
		OmniverseProfileController controller = App.Controller.Profile;

		// Each refusal here leaves money and cards as saved, as checked just after: XLR8 is
		// already owned, Four Arms is Blocked, the pistol's gem price is negative and Heatblast at
		// 1001 credits is one more than the 1000 held.
		Assert.Equal(PurchaseError.AlreadyOwned, controller.PurchaseCard(m_xlr8, Currency.Credit));
		Assert.Equal(PurchaseError.CannotBeBoughtWithGems, controller.PurchaseCard(m_fourArms, Currency.Gem));
		// Cards are rebuilt by each BootToMenu, so these price changes stay within this test.
		m_pistol.Price.Gems = -1;
		Assert.Equal(PurchaseError.CannotBeBoughtWithGems, controller.PurchaseCard(m_pistol, Currency.Gem));
		m_heatblast.Price.Credits = 1001;
		Assert.Equal(PurchaseError.NotEnoughCredits, controller.PurchaseCard(m_heatblast, Currency.Credit));
		Assert.Equal(1000, Profile.Money.Credits);
		Assert.Equal(50, Profile.Money.Gems);
		Assert.Equal(new[] { CharacterType.XLR8 }, Profile.AlienForms);

		// Once Four Arms is unblocked, its 40 gems can be charged, taking 50 to 10.
		Profile.UnblockedCorruptedAliens.Add(CharacterType.FourArms);
		Assert.Equal(PurchaseError.Success, controller.PurchaseCard(m_fourArms, Currency.Gem));
		Assert.Equal(10, Profile.Money.Gems);
		// The magnet's 5 gems leave 5, and a second purchase of it is refused as already owned.
		Assert.Equal(PurchaseError.Success, controller.PurchaseCard(m_magnet, Currency.Gem));
		Assert.Equal(PurchaseError.AlreadyOwned, controller.PurchaseCard(m_magnet, Currency.Gem));
		// With the last argument true, the results match the sale prices: Four Arms' 10 gems are
		// more than the 5 left, and Heatblast's 5 take them to 0.
		Assert.Equal(PurchaseError.NotEnoughGems, controller.PurchaseCard(m_fourArms, Currency.Gem, true));
		Assert.Equal(PurchaseError.Success, controller.PurchaseCard(m_heatblast, Currency.Gem, true));
		Assert.Equal(0, Profile.Money.Gems);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TooFewGemsInTheShopOffersGemsAndAnOwnedCardHasNoBuyButton()
	{
		BootToMenu(p_saved => { p_saved.Money.Gems = 3; p_saved.GenericTrinkets.Add(GenericTrinketID.MagnetMedal); });
		// Unblocked, the 40-gem Four Arms shows a buy button that 3 gems cannot pay for.
		m_fourArms.Blocked = false;
		OpenShop("OnAliensClick");
		Assert.True(Get<UIButton>(Tile(m_fourArms).gameObject, "buy_btn").gameObject.activeSelf);
		Tile(m_fourArms).SendMessage("BuyClick");
		m_menu.AzmuthLab.SendMessage("OnBuyUnitClick");
		GameObject blocking = m_modals._GenericBlocking.gameObject;
		// Too few gems brings a Yes prompt toward buying gems; with no store products set up, that
		// leads to the not-available message, and nothing is charged or added.
		Assert.Equal("shop_researchPoints_needMore", Get<UILabel>(blocking, "content/message").text);
		Assert.True(blocking.transform.FindChild("content/yes").gameObject.activeSelf);
		blocking.SendMessage("YesClick");
		Assert.Equal("gems_shop_not_available", Get<UILabel>(blocking, "content/message").text);
		Assert.Equal(3, Profile.Money.Gems);
		Assert.DoesNotContain(CharacterType.FourArms, Profile.AlienForms);

		m_menu.AzmuthLab.SendMessage("OnTrinketsClick");
		Frames(60);
		// The magnet is owned from the saved profile, so its tile hides its buy button.
		Assert.False(Get<UIButton>(Tile(m_magnet).gameObject, "buy_btn").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AFailedOrCancelledGemPurchaseAddsNothingAndClosesTheModal()
	{
		BootToMenu();
		// Only two products are set up, so slot 2 gets no store price string.
		GoogleIAB.SetUp(new GoogleSkuInfo(Program.GemProducts[0], "0,99 €"), new GoogleSkuInfo(Program.GemProducts[1], "4,99 €"));
		Frames(31);
		GameObject gems = m_modals.transform.FindChild("buy_gems").gameObject;

		// With CancelPurchases(true), buying slot 0 closes the modal and adds nothing to the 11
		// gems held.
		GoogleIAB.CancelPurchases(true);
		m_modals.ShowBuyGemsModal(true);
		gems.transform.FindChild("items/slot_0").SendMessage("BuyClick");
		Frames(2);
		Assert.False(gems.activeSelf);
		Assert.Equal(11, Profile.Money.Gems);

		GoogleIAB.CancelPurchases(false);
		m_modals.ShowBuyGemsModal(true);
		// Lacking a store string, slot 2's label falls back to the slot data's 9.99 formatted in
		// the current culture, so the expected text is built with ToString as well.
		Assert.Equal(9.99f.ToString(), Get<UILabel>(gems, "items/slot_2/price").text);
		// With CancelPurchases(false), this purchase also closes the modal, adds no gems, counts
		// nothing as purchased and opens no new item modal.
		gems.transform.FindChild("items/slot_2").SendMessage("BuyClick");
		Frames(2);
		Assert.False(gems.activeSelf);
		Assert.Equal(11, Profile.Money.Gems);
		Assert.Equal(0, Profile.GemsPurchased);
		Assert.False(m_modals.NewItem.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ResearchAndSlotErrorsLeaveTheProfileAsItWas()
	{
		BootToMenu(p_saved =>
		{
			p_saved.Money.Credits = 1200;
			p_saved.Money.Gems = 20;
			p_saved.AddToCorruptedData(CorruptedDataType.Gold);
			// Two Bronze data allow the two Bronze queues below.
			p_saved.AddToCorruptedData(CorruptedDataType.Bronze, 2);
		});
		OmniverseProfileController controller = App.Controller.Profile;

		// Silver has no data here and gives SystemError; Gold has its data, but 1200 credits are
		// short of the 1500 it costs, and the data is kept.
		Assert.Equal(PurchaseError.SystemError, controller.AddToResearchQueue(CorruptedDataType.Silver, Currency.Credit));
		Assert.Equal(PurchaseError.NotEnoughCredits, controller.AddToResearchQueue(CorruptedDataType.Gold, Currency.Credit));
		Assert.Equal(1, Profile.GetCorruptedData(CorruptedDataType.Gold));
		// With Heatblast owned, the Gold family has no card left to research, so even 5000 credits
		// get SystemError and nothing is taken.
		Profile.AlienForms.Add(CharacterType.Heatblast);
		Profile.Money.Credits = 5000;
		Assert.Equal(PurchaseError.SystemError, controller.AddToResearchQueue(CorruptedDataType.Gold, Currency.Credit));
		Assert.Equal(1, Profile.GetCorruptedData(CorruptedDataType.Gold));
		Assert.Equal(5000, Profile.Money.Credits);

		Assert.Equal(PurchaseError.Success, controller.AddToResearchQueue(CorruptedDataType.Bronze, Currency.Credit));
		Assert.Equal(PurchaseError.Success, controller.AddToResearchQueue(CorruptedDataType.Bronze, Currency.Credit));
		Assert.NotEqual(Profile.ResearchQueue[0], Profile.ResearchQueue[1]);
		Money all = controller.GetCompleteAllResearchsPrice();
		// The gem price to finish a fresh queue is the sum of its cards' research times. One gem
		// short is refused and the queue kept, while the exact amount empties the queue and leaves
		// 0 gems.
		Assert.Equal(Profile.ResearchQueue[0].ResearchTime + Profile.ResearchQueue[1].ResearchTime, all.Gems);
		Profile.Money.Gems = all.Gems - 1;
		Assert.Equal(PurchaseError.NotEnoughGems, controller.PayToCompleteAllResearchs(Currency.Gem));
		Assert.Equal(2, Profile.ResearchQueue.Count);
		Profile.Money.Gems = all.Gems;
		Assert.Equal(PurchaseError.Success, controller.PayToCompleteAllResearchs(Currency.Gem));
		Assert.Empty(Profile.ResearchQueue);
		Assert.Equal(0, Profile.Money.Gems);

		// Slot 1 of a fresh profile is Locked and cannot be bought. Once made Available, 799
		// credits are one short of its 800 price, and both its state and the credits stay as they
		// were.
		Assert.Equal(PurchaseError.SystemError, controller.PurchaseSlot(Profile.AlienSlots[1], Currency.Credit));
		Assert.Equal(Slot.States.Locked, Profile.AlienSlots[1].State);
		Profile.AlienSlots[1].State = Slot.States.Available;
		Profile.Money.Credits = 799;
		Assert.Equal(PurchaseError.NotEnoughCredits, controller.PurchaseSlot(Profile.AlienSlots[1], Currency.Credit));
		Assert.Equal(Slot.States.Available, Profile.AlienSlots[1].State);
		Assert.Equal(799, Profile.Money.Credits);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSaleWaitsFor200KillsAndOffersOnlyUnownedCards()
	{
		BootToMenu();
		SaleScreen sale = new GameObject("sale").AddComponent<SaleScreen>();
		sale.CardsInSale = new List<GameCard> { m_heatblast };
		// At 199 kills the sale does not trigger, and the count is left alone.
		Profile.TotalEnemiesKilled = 199;
		sale.CheckIfShouldShow();
		Assert.Equal(199, Profile.TotalEnemiesKilled);

		// At 200 the count is reset to 0 even though Heatblast, the only sale card, is already
		// owned.
		Profile.TotalEnemiesKilled = 200;
		Profile.AlienForms.Add(CharacterType.Heatblast);
		sale.CheckIfShouldShow();
		Assert.Equal(0, Profile.TotalEnemiesKilled);
		Assert.Empty(Engine.exceptions);
	}
	#endregion
}

/// <summary>
/// Currency picked up in a level.
/// </summary>
public class CurrencyTests : LevelTest
{
	/// <summary>
	/// Drops an orb of p_power at Ben, as a chest or an enemy does.
	/// </summary>
	void DropOrb(OrbItem.OrbType p_orb, GameItem.ItemType p_type, float p_power)
	{
		GameObject go = new GameObject("orb");
		go.SetActive(false);
		// The orb starts at the centre of Ben's collider, inside his bounds.
		go.transform.position = Ben.collider.bounds.center;
		// Physics has no solver here: the floor that would hold the orb where it fell is not there,
		// so the orb floats where it dropped.
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<SphereCollider>();
		// OrbItem is added last, and the object is activated only after the orb, type and power
		// are set, so it wakes with all three in place.
		OrbItem orb = go.AddComponent<OrbItem>();
		orb.Orb = p_orb;
		orb.Type = p_type;
		orb.Power = p_power;
		go.SetActive(true);
	}

	[Fact]
	public void CreditsAndGemsPickedUpGoToTheProfileAndTheScore()
	{
		StartLevel(p_profile => p_profile.Money.Credits = 100);
		// Credits start at 100 and each credit scores 10, so a credit orb of power 5 adds 5
		// credits, counts 5 collected and raises the score by 50.
		App.Controller.Profile.Score.ScorePerCredit = 10;
		int score = Game.Score;

		DropOrb(OrbItem.OrbType.Credit, GameItem.ItemType.HpOrb, 5f);
		Seconds(1f);
		Assert.Equal(105, Profile.Money.Credits);
		Assert.Equal(5, Profile.CreditsCollected);
		Assert.Equal(score + 50, Game.Score);

		// A gem orb of power 2 adds two gems to the 11 held and leaves the credits alone, and no
		// OrbItem remains once both orbs are picked up.
		DropOrb(OrbItem.OrbType.Gem, GameItem.ItemType.Gem, 2f);
		Seconds(1f);
		Assert.Equal(11 + 2, Profile.Money.Gems);
		Assert.Equal(105, Profile.Money.Credits);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(OrbItem)));
		Assert.Empty(Engine.exceptions);
	}
}
