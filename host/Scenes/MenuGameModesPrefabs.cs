// Stand-in for the Unity prefabs of the game modes popup (MenuGameModes) and the single-event list (MenuSingleEvent).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class MenuGameModesPrefabs
	{
		// The game modes popup: one button per mode (bound in code by MenuGameModes.Awake), the chosen
		// mode's title, description and records, the supported country's flag and name, Back.
		public static void Build(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -1f);
			MenuGameModes modes = root.AddComponent<MenuGameModes>();
			Popup(modes);

			Kit.Text("ChooseGameModeBanner", root.transform, "CHOOSE_GAME_MODE").transform.localPosition = new Vector3(0f, 280f, 0f);

			// The mode buttons sit in a group of their own, each with its title as label.
			Transform buttons = Kit.Obj("ModeButtons", root.transform).transform;
			modes.listGameModeButtons = new List<MenuGameModes.GameModeButton> {
				ModeButton(buttons, "Challenge", GameModesManager.GAME_MODES.challenge, "CHALLENGE_TITLE", -300f),
				ModeButton(buttons, "Survival", GameModesManager.GAME_MODES.survival, "SURVIVAL_TITLE", 0f),
				ModeButton(buttons, "SingleEvent", GameModesManager.GAME_MODES.singleEvent, "SINGLE_EVENT_TITLE", 300f),
			};
			modes.halo = Kit.Obj("ModeHalo", root.transform).transform;

			modes.sprTxtGameMode = Kit.Text("GameModeTitle", root.transform, null);
			modes.sprTxtGameMode.transform.localPosition = new Vector3(-350f, -20f, 0f);
			modes.sprTxtGameModeDescription = Kit.Text("GameModeDescription", root.transform, null);
			modes.sprTxtGameModeDescription.transform.localPosition = new Vector3(-350f, -60f, 0f);

			modes.recordLevelGO = Record(root.transform, "RecordLevel", "LEVEL", -120f, out modes.sprTxtRecordLevel);
			modes.recordWorldGO = Record(root.transform, "RecordWorld", "WORLD_RECORD", -160f, out modes.sprTxtRecordWorld);
			modes.recordPersoGO = Record(root.transform, "RecordPerso", "PERSONAL_RECORD", -200f, out modes.sprTxtRecordPerso);

			// The flag button alone in its group, away from the country name it would otherwise answer to.
			Transform country = Kit.Obj("CountryFlag", root.transform, new Vector3(350f, -150f, 0f)).transform;
			modes.sprCurrentCtryFlagButton = Kit.Button("CountryFlagButton", country, modes, "CountryFlagButtonHasBeenHit");
			modes.sprTxtSupportedCtryName = Kit.Text("SupportedCountryName", root.transform, null);
			modes.sprTxtSupportedCtryName.transform.localPosition = new Vector3(350f, -200f, 0f);

			UIButton back = Kit.Button("GameModesBackButton", root.transform, modes, "BackButtonHasBeenHit");
			back.transform.localPosition = new Vector3(-400f, -270f, 0f);
			Kit.Text("label", back.transform, "BACK");
			modes.backButton = back.gameObject;
		}

		// The single-event list: two scroll lists of event items (filled by MenuSingleEvent.Start from
		// the valid event setups), the chosen event's name, description, level and records, Back.
		public static void BuildSingleEvent(GameObject root)
		{
			root.transform.position = new Vector3(0f, 0f, -1.5f);
			MenuSingleEvent single = root.AddComponent<MenuSingleEvent>();
			Popup(single);

			single.sprTxtBannerSingleEvent = Kit.Text("SingleEventBanner", root.transform, null);
			single.sprTxtBannerSingleEvent.transform.localPosition = new Vector3(0f, 280f, 0f);
			single.halo = Kit.Obj("EventHalo", root.transform).transform;

			single.scrollListEventsTop = Kit.Comp<UIScrollList>("ScrollListEventsTop", root.transform);
			single.scrollListEventsTop.transform.localPosition = new Vector3(0f, 180f, 0f);
			single.scrollListEventsTop.viewableArea = new Vector2(19f, 3f);
			single.scrollListEventsBottom = Kit.Comp<UIScrollList>("ScrollListEventsBottom", root.transform);
			single.scrollListEventsBottom.transform.localPosition = new Vector3(0f, 60f, 0f);
			single.scrollListEventsBottom.viewableArea = new Vector2(19f, 3f);
			single.listEventItemPrefab = Engine.Prefab("EventItem", EventItem);

			single.sprTxtEvent = Kit.Text("EventName", root.transform, null);
			single.sprTxtEvent.transform.localPosition = new Vector3(-350f, -40f, 0f);
			single.sprTxtEventDescription = Kit.Text("EventDescription", root.transform, null);
			single.sprTxtEventDescription.transform.localPosition = new Vector3(-350f, -80f, 0f);
			Record(root.transform, "EventLevel", "LEVEL", -140f, out single.sprTxtLevel);
			Record(root.transform, "EventWorldRecord", "WORLD_RECORD", -180f, out single.sprTxtWorldRecord);
			Record(root.transform, "EventPersonalRecord", "PERSONAL_RECORD", -220f, out single.sprTxtPlayerRecord);

			UIButton back = Kit.Button("SingleEventBackButton", root.transform, single, "BackButtonHasBeenHit");
			back.transform.localPosition = new Vector3(-400f, -270f, 0f);
			Kit.Text("label", back.transform, "BACK");
		}

		// An item of the event lists: its button (MenuSingleEvent binds it and puts the event setup in
		// Data), the three medals shown when won at least once. The event's logo is added under the item
		// at run time; the button's label, showing the event's name, stands in for the logo's picture.
		static void EventItem(GameObject item)
		{
			item.AddComponent<UIListItemContainer>();
			UIButton button = Kit.Obj("button", item.transform).AddComponent<UIButton>();
			EventItemLabel label = button.gameObject.AddComponent<EventItemLabel>();
			label.button = button;
			label.label = Kit.Text("label", button.transform, null);
			Kit.Obj("bronzeMedal", item.transform, new Vector3(-20f, -40f, 0f)).AddComponent<PackedSprite>();
			Kit.Obj("silverMedal", item.transform, new Vector3(0f, -40f, 0f)).AddComponent<PackedSprite>();
			Kit.Obj("goldMedal", item.transform, new Vector3(20f, -40f, 0f)).AddComponent<PackedSprite>();
		}

		static void Popup(AnimatedPopup popup)
		{
			popup.duration = 0.5f;
			popup.sizeX = 960f;
			popup.coefScaleSwing = 1.1f;
		}

		static MenuGameModes.GameModeButton ModeButton(Transform parent, string name, GameModesManager.GAME_MODES mode, string titleId, float x)
		{
			MenuGameModes.GameModeButton gmb = new MenuGameModes.GameModeButton();
			gmb.gameMode = mode;
			gmb.button = Kit.Obj(name, parent, new Vector3(x, 120f, 0f)).AddComponent<UIButton>();
			Kit.Text("label", gmb.button.transform, titleId);
			return gmb;
		}

		// A record line: a group holding its caption and its value.
		static GameObject Record(Transform parent, string name, string captionId, float y, out SpriteText value)
		{
			GameObject group = Kit.Obj(name, parent, new Vector3(-350f, y, 0f));
			Kit.Text(name + "Caption", group.transform, captionId);
			value = Kit.Text(name + "Value", group.transform, null);
			value.transform.localPosition = new Vector3(250f, 0f, 0f);
			return group;
		}
	}

	// Shows the name of the event the item's button was given (stands in for the event logo's picture).
	public class EventItemLabel : MonoBehaviour
	{
		public UIButton button;
		public SpriteText label;

		void Start()
		{
			AthleticEventsSetup.EventSetup eventSetup = button.Data as AthleticEventsSetup.EventSetup;
			if (eventSetup != null)
				label.Text = LANG.manager.TEXT(eventSetup.friendlyNameLANGID);
		}
	}
}
