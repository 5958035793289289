/*
 * Wraps one category tab of the shop panel around an existing UIButton. It finds the child sprites
 * by name, sizes the tab and stacks it downward by index. Its look depends on the static
 * ShopPanel.s_box (Shop, MyKit, GuildShop or other) and on whether its category equals
 * ShopPanel.s_category. Show picks the background and calls Toggle, which sets layers and colors,
 * mostly by moving objects between UnityLayer layers instead of deactivating them. The constructor
 * subscribes to quest-mark events, and for Acc to stat-upgrade events, against
 * PopupShopV7Camera.Instance, so that instance must exist before any tab is built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopV7TabButton
{
  public Category m_category;
  public UIButton m_button;
  public SpriteRoot m_icon;
  public SpriteRoot m_bg;
  public SpriteRoot m_bg_bag;
  public SpriteText m_text;
  public SpriteRoot m_imgLimited;
  private GameObject m_objQuestMark;
  private bool m_bTabOn;
  private bool m_bEnable;
  private string m_strTabName;
  private ShopNameAni m_scriptNameAni;
  private Dictionary<string, QuestDataAndParam>.ValueCollection m_listDoingQuest;
  private GameObject m_objUpgradeMark;

  /// <summary>
  /// w and h give the tab size, and idx gives its slot in the column. With h = 10 and idx = 2 the
  /// button sits 20 units below pos.
  /// </summary>
  public ShopV7TabButton(Category category, UIButton btn, float w, float h, Vector3 pos, int idx)
  {
    this.m_category = category;
    if (this.m_category == Category.Acc)
      StatusInfo.AddUpgradeEventHandler(PopupShopV7Camera.Instance, new EventHandler<StatUpgradeEventArgs>(this.EnoughFlourEventHandler));
    this.m_button = btn;
    this.m_icon = this.SafeGetSpriteRoot("IMG_ICON");
    this.m_bg = this.SafeGetSpriteRoot("IMG_BG");
    this.m_bg_bag = this.SafeGetSpriteRoot("IMG_BG_BAG");
    this.m_text = this.SafeGetSpriteText("TEXT");
    this.m_imgLimited = this.SafeGetSpriteRoot("IMG_TAG_LIMITED");
    this.m_bTabOn = false;
    this.m_bEnable = false;
    this.m_button.SetSize(w, h);
    this.m_bg.SetSize(w, h);
    this.m_bg_bag.SetSize(w, h);
    pos.y -= h * idx;
    this.m_button.transform.localPosition = pos;
    float fBaseHeight = 17.82849f;
    // The icon scales with button height relative to 17.82849. A button of exactly that height
    // keeps the icon at scale 1, and one twice as tall doubles it; z scale stays 1.
    float magnitude = this.m_button.height / fBaseHeight;
    this.m_icon.transform.localScale = new Vector3(magnitude, magnitude, 1f);
    Vector3 localPosition = this.m_text.transform.localPosition;
    localPosition.x = 0.0f;
    // The label is centered horizontally at y = -h + 0.5, so with h = 10 it sits at -9.5.
    localPosition.y = -h + 0.5f;
    this.m_text.transform.localPosition = localPosition;
    // The limited tag and quest mark are checked last because both depend on m_bg and m_button,
    // which are only ready here.
    this.SetLimitedTag();
    QuestInfo.Instance.AddMarkEventHandler(PopupShopV7Camera.Instance.gameObject, new EventHandler<QuestMarkEventArgs>(this.QuestMarkEventHandler));
    this.CheckQuestMark();
  }

  public bool IsEnable
  {
    get
    {
      return this.m_bEnable;
    }
  }

  private SpriteText SafeGetSpriteText(string name)
  {
    GameObject gameObject = this.m_button.transform.FindChild(name).gameObject;
    if (gameObject == null)
      return null;
    return gameObject.GetComponent<SpriteText>();
  }

  private SpriteRoot SafeGetSpriteRoot(string name)
  {
    // Returns null when the button has no child of that name, so m_icon, m_bg and the others can
    // be null; SafeShow and SafeSetActive tolerate that.
    Transform transform = this.m_button.transform.FindChild(name);
    if (transform == null)
      return null;
    GameObject gameObject = transform.gameObject;
    return gameObject.GetComponent<SpriteRoot>();
  }

  private void SetLimitedTag()
  {
    if (this.m_imgLimited == null)
      return;
    // The limited tag appears only on the Etc tab of the guild shop. It is placed left by half the
    // background width plus 0.1, so a width of 20 puts it at x = -10.1.
    bool active = ShopPanel.s_box == Box.GuildShop && this.m_category == Category.Etc;
    UnityUtil.SetLayerRecursively(m_imgLimited, UnityLayer.Show_NoInput);
    TransformUtil.LocalPositionX(this.m_imgLimited.transform, -(this.m_bg.width * 0.5f + 0.1f));
    this.m_imgLimited.gameObject.SetActive(active);
  }

  private void EnoughFlourEventHandler(object sender, StatUpgradeEventArgs arg)
  {
    // Reacts only to StatType.All events. The evolution mark is created once, on the first such
    // event, and after that only its active state follows m_bEnoughFlour.
    if (arg.m_eStatusType != Season2StatusUser.StatType.All)
      return;
    if (this.m_icon == null)
      return;
    if (this.m_objUpgradeMark == null)
    {
      Transform transform = this.m_icon.transform;
      this.m_objUpgradeMark = UnityUtil.LoadEvolutionMark(transform, new Vector3(5.5f, 5f, -0.1f));
      this.m_objUpgradeMark.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
    }
    GameObjectUtil.SmartActive(this.m_objUpgradeMark, arg.m_bEnoughFlour);
  }

  /// <summary>
  /// This must run before Show or Toggle, because Toggle calls m_scriptNameAni, which is only
  /// assigned here.
  /// </summary>
  public void SetV7TabButton(string strTapName, string strHaveCount, bool bEnable)
  {
    this.m_bEnable = bEnable;
    Vector3 localPosition = this.m_icon.transform.localPosition;
    float fHeight = this.m_button.height;
    // The icon is raised a little in MyKit. With a height of 23 it sits at y = -10 there and at
    // -11.5 in other boxes.
    if (ShopPanel.s_box == Box.MyKit)
      localPosition.y = -(fHeight / 2.3f);
    else
      localPosition.y = -(fHeight / 2f);
    this.m_icon.transform.localPosition = localPosition;
    this.m_text.LocalizedText = strHaveCount;
    this.m_strTabName = strTapName;
    GameObject gameObject = ObjectPool.Instantiate(this.m_category.ToString() + "_TabName", "Etc/feb_shop_name_ani");
    // Only the first call parents and positions the name-animation object. Later calls just
    // re-Init the kept component with the new name, at 95% of the button width.
    if (this.m_scriptNameAni == null)
    {
      this.m_scriptNameAni = gameObject.GetComponent<ShopNameAni>();
      gameObject.transform.parent = this.m_button.transform;
      Vector3 zero = Vector3.zero;
      zero.y = -this.m_button.height / 1.9f;
      zero.z = -3f;
      gameObject.transform.localPosition = zero;
    }
    this.m_scriptNameAni.Init(this.m_strTabName, this.m_button.width * 0.95f);
  }

  public void SetIconPos(Vector3 vPos)
  {
    this.m_icon.transform.localPosition = vPos;
  }

  public void Hide()
  {
    this.m_button.gameObject.SetActive(false);
    UnityUtil.SetLayerRecursively(m_button, UnityLayer.Hide);
  }

  /// <summary>
  /// Shop shows the plain background and MyKit the bag background. In GuildShop and other boxes
  /// both are left as they were. The tab is then toggled on only when its category is the one
  /// currently selected.
  /// </summary>
  public void Show()
  {
    this.m_button.gameObject.SetActive(true);
    if (ShopPanel.s_box == Box.Shop)
    {
      ShopV7TabButton.SafeSetActive(this.m_bg, true);
      ShopV7TabButton.SafeSetActive(this.m_bg_bag, false);
    }
    else if (ShopPanel.s_box == Box.MyKit)
    {
      ShopV7TabButton.SafeSetActive(this.m_bg, false);
      ShopV7TabButton.SafeSetActive(this.m_bg_bag, true);
    }
    bool on = this.m_category == ShopPanel.s_category;
    this.Toggle(on);
  }

  /// <summary>
  /// A selected tab puts its button on Show_NoInput, so it stays visible but takes no clicks, and
  /// hides both backgrounds; an unselected tab takes input again. Colors are set in two passes:
  /// first by box, where the Hit tab in Shop gets a teal button, and then by selection, which
  /// decides the final icon and text color.
  /// </summary>
  public void Toggle(bool on)
  {
    this.m_bTabOn = on;
    ShopV7TabButton.SafeShow(this.m_button, !on);
    ShopV7TabButton.SafeShow(this.m_icon, true);
    ShopV7TabButton.SafeShow(this.m_bg, !on);
    ShopV7TabButton.SafeShow(this.m_bg_bag, !on);
    ShopV7TabButton.SafeShow(this.m_text, true);
    this.SetLimitedTag();
    if (ShopPanel.s_box == Box.Shop)
    {
      if (this.m_category == Category.Hit)
      {
        this.m_text.Color = ShopInfo.colorShopText;
        this.m_button.Color = new Color(0.03f, 0.67f, 0.66f, 1f);
      }
      else
      {
        this.m_button.Color = this.m_text.Color = ShopInfo.colorShopText;
      }
    }
    else if (ShopPanel.s_box == Box.GuildShop)
    {
      this.m_button.Color = this.m_text.Color = ShopInfo.colorGuildShopText;
    }
    else
    {
      this.m_button.Color = this.m_text.Color = ShopInfo.colorBagText;
    }
    if (on)
    {
      this.m_icon.Color = this.m_text.Color = ShopInfo.colorTabWhite;
    }
    else if (ShopPanel.s_box == Box.Shop)
    {
      this.m_icon.Color = this.m_text.Color = ShopInfo.colorShopText;
    }
    else if (ShopPanel.s_box == Box.GuildShop)
    {
      this.m_icon.Color = this.m_text.Color = ShopInfo.colorGuildShopText;
    }
    else
    {
      this.m_icon.Color = this.m_text.Color = ShopInfo.colorBagText;
    }
    this.CheckQuestMark();
    // This assumes SetV7TabButton has already run; see m_scriptNameAni there.
    this.m_scriptNameAni.Toggle(this.m_bTabOn);
    if (this.m_objUpgradeMark == null)
      return;
    // The upgrade mark is hidden on the selected tab and shown without input on the others.
    UnityUtil.SetLayerRecursively(this.m_objUpgradeMark, this.m_bTabOn ? UnityLayer.Hide : UnityLayer.Show_NoInput);
  }

  private void QuestMarkEventHandler(object sender, QuestMarkEventArgs arg)
  {
    // Only Add and Remove commands change which quests are in progress, so other commands are
    // ignored.
    if (arg.eCMD != QuestMarkEventArgs.CMD.Add && arg.eCMD != QuestMarkEventArgs.CMD.Remove)
      return;
    this.CheckQuestMark();
  }

  /// <summary>
  /// Scans the in-progress quests of category "item" whose target maps to this tab's category. In
  /// MyKit an "equipment" or "upgrade" condition shows the mark, and in Shop a "buying" condition
  /// does. The first matching quest decides and ends the loop. In other boxes a matching quest
  /// neither breaks nor sets a flag, so the mark ends up hidden.
  /// </summary>
  public void CheckQuestMark()
  {
    Dictionary<string, QuestDataAndParam>.ValueCollection valueCollection = QuestInfo.Instance.PeekDoingQuestList();
    bool bKitMark = false;
    bool bShopMark = false;
    foreach (QuestDataAndParam current in valueCollection)
    {
      if (current.m_data.m_strCategory != "item")
        continue;
      string strPerformCondition = current.m_data.m_strPerformCondition;
      string strPerformTarget = current.m_data.m_strPerformTarget;
      Category itemCategory = ShopInfo.GetItemCategory(strPerformTarget);
      if (itemCategory != this.m_category)
      {
        this.ShowQuestMark(false);
      }
      else
      {
        if (ShopPanel.s_box == Box.MyKit)
        {
          if (strPerformCondition == "equipment" || strPerformCondition == "upgrade")
          {
            bKitMark = true;
            this.ShowQuestMark(true);
          }
          else
            this.ShowQuestMark(false);
          break;
        }
        if (ShopPanel.s_box == Box.Shop)
        {
          if (strPerformCondition == "buying")
          {
            bShopMark = true;
            this.ShowQuestMark(true);
          }
          else
            this.ShowQuestMark(false);
          break;
        }
      }
    }
    // Without a flag set by a matching quest, the mark is always hidden at the end, even when the
    // list is empty.
    if (bShopMark || bKitMark)
      return;
    this.ShowQuestMark(false);
  }

  private void ShowQuestMark(bool bShow)
  {
    if (bShow)
    {
      // The quest mark is loaded lazily on first show and kept. It stays inactive while the tab is
      // selected.
      if (this.m_objQuestMark == null)
        this.m_objQuestMark = UnityUtil.LoadQuestMark(this.m_button.transform, new Vector3(0.0f, 0.0f, -2.5f));
      UnityUtil.SetLayerRecursively(this.m_objQuestMark, UnityLayer.Show_NoInput);
      GameObjectUtil.SmartActive(this.m_objQuestMark, !this.m_bTabOn);
    }
    else
      GameObjectUtil.SmartActive(this.m_objQuestMark, false);
  }

  private static void SafeSetActive(MonoBehaviour mb, bool active)
  {
    if (mb == null)
      return;
    mb.gameObject.SetActive(active);
  }

  /// <summary>
  /// A UIButton is never hidden here: show = false only removes input. Other sprites move between
  /// Show_NoInput and Hide. Only the root object's layer changes, and the exact type check sends
  /// UIButton subclasses down the sprite branch.
  /// </summary>
  private static void SafeShow(MonoBehaviour mb, bool show)
  {
    if (mb == null)
      return;
    if (mb.GetType() == typeof (UIButton))
      mb.gameObject.layer = show ? UnityLayer.Show_Input : UnityLayer.Show_NoInput;
    else
      mb.gameObject.layer = show ? UnityLayer.Show_NoInput : UnityLayer.Hide;
  }
}
