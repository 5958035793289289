/*
 * Builds one row of shop or inventory list data for an item: prices, counts, durability, sort
 * orders and display flags. Each table-data constructor copies its row's fields and then, when a
 * live price entry exists under the same item ID, replaces cash, gold and count with the live
 * values. CreateOrNull picks the constructor by asking GameData which table an ID belongs to, and
 * Create swaps a null result for an Empty placeholder. UpdateMyItem then adds one owned item's
 * UID, counts, durability and sell price, relying on the category and table fields the constructor
 * already set. The static comparers sort lists by display order, shop order or category.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> 상점 리스트 Item 데이터 </summary>
public class ShopItemData
{    
    // ItemInventory info
    private  BCryptInt64    __ItemUID = new BCryptInt64(true);
	/// <summary>
	/// The UID is read and written only through the private wrapper's val. UpdateMyItem copies an
	/// owned item's UID here, and its sell-price step runs only when this value is above 0.
	/// </summary>
	public  long     m_nItemUID { get{ return __ItemUID.val; }  set{ __ItemUID.val = value; } }	    // UID (longtype)

    // ItemData info
    public string   m_strItemID = string.Empty;        // ItemData ID.  indexString
    public string   m_strName = string.Empty;          // 이름
    /// <summary>
    /// Guild point prices are written only by SetGuildData and the LiveGuildShopItemPriceInfo
    /// overload of SetLiveData. No constructor touches them.
    /// </summary>
    private  BCryptInt    __iPointPrice = new BCryptInt(true);            // 구매 Point
	public  int     m_iPointPrice { get{ return __iPointPrice.val; }  set{ __iPointPrice.val = value; } }            // 구매 Point
    private  BCryptInt    __iPointDiscountPrice = new BCryptInt(true);            // 할인 구매 Point
	public  int     m_iPointDiscountPrice { get{ return __iPointDiscountPrice.val; }  set{ __iPointDiscountPrice.val = value; } }            // 할인 구매 Point
    private  BCryptInt    __iGoldPrice = new BCryptInt(true);            // 구매 Gold
	public  int     m_iGoldPrice { get{ return __iGoldPrice.val; }  set{ __iGoldPrice.val = value; } }            // 구매 Gold
    private  BCryptInt    __iCashPrice = new BCryptInt(true);            // 구매 Cash
	public  int     m_iCashPrice { get{ return __iCashPrice.val; }  set{ __iCashPrice.val = value; } }            // 구매 Cash
    private  BCryptInt    __iTicketPrice = new BCryptInt(true);            // 개조권 가격
	public  int     m_iTicketPrice { get{ return __iTicketPrice.val; }  set{ __iTicketPrice.val = value; } }            // 개조권 가격
    /// <summary>
    /// The two discounted cash tiers are filled only by the box constructor, first from the table
    /// and then from a live package entry when one exists.
    /// </summary>
    private  BCryptInt    __iCashDiscountPrice1 = new BCryptInt(true);   // 할인 구매 Cash
	public  int     m_iCashDiscountPrice1 { get{ return __iCashDiscountPrice1.val; }  set{ __iCashDiscountPrice1.val = value; } }   // 할인 구매 Cash
    private  BCryptInt    __iCashDiscountPrice2 = new BCryptInt(true);   // 할인 구매 Cash
	public  int     m_iCashDiscountPrice2 { get{ return __iCashDiscountPrice2.val; }  set{ __iCashDiscountPrice2.val = value; } }   // 할인 구매 Cash
    /// <summary>
    /// UpdateMyItem resets this to 0 and then fills it from table sell prices for owned rods,
    /// reels, lines and lures.
    /// </summary>
    private  BCryptInt    __iSellGoldPrice = new BCryptInt(true);        // 판매 Gold
	public  int     m_iSellGoldPrice { get{ return __iSellGoldPrice.val; }  set{ __iSellGoldPrice.val = value; } }        // 판매 Gold
    /// <summary>
    /// This is the repair cost per point of missing durability. UpdateMyItem multiplies it by the
    /// gap between max and current durability to fill the total below.
    /// </summary>
    private  BCryptInt    __iRepairGoldPrice = new BCryptInt(true);      // 수리 Gold(내구도 1당)
	public  int     m_iRepairGoldPrice { get{ return __iRepairGoldPrice.val; }  set{ __iRepairGoldPrice.val = value; } }      // 수리 Gold(내구도 1당)
    private  BCryptInt    __iTotalRepairGoldPrice = new BCryptInt(true); // 총수리비용
	public  int     m_iTotalRepairGoldPrice { get{ return __iTotalRepairGoldPrice.val; }  set{ __iTotalRepairGoldPrice.val = value; } } // 총수리비용
    public  bool    m_bRepairable = false;          // 수리가능여부
    /// <summary>
    /// The default of 9999 applies to any row whose constructor does not set a display order. The
    /// placeholder slots use 999998 and 999999 instead, so they sort after those rows.
    /// </summary>
    public  int     m_iDisplayOrder = 9999;       // 출력우선순위
    /// <summary>
    /// This field has no initializer, so it starts at 0. Only the table constructors, the live-data
    /// setters and SetGuildData assign it.
    /// </summary>
    public  int     m_iShopOrder;            // 상점진열우선순위
    /// <summary>
    /// This is written only by SetEmptySlotIdx.
    /// </summary>
    public  int     m_iEmptySlotIdx = 0;            // 상점 슬롯 idx
    public  string  m_strModelPath = string.Empty;            // 모델 경로
    public  string  m_strIconPath = string.Empty;             // 아이콘 경로
    public  string  m_strIconId = string.Empty;              // 아이콘 id
    private  BCryptInt    __iLevel = new BCryptInt(true);               // 레벨
	public  int     m_iLevel { get{ return __iLevel.val; }  set{ __iLevel.val = value; } }	            // 레벨
    private  BCryptInt    __iBuyCount = new BCryptInt(true);            // 구매 수량
	/// <summary>
	/// Rod and reel constructors fill this with max durability. The other constructors use the
	/// table count, and a matching live price entry replaces it in every table constructor.
	/// </summary>
	public  int     m_iBuyCount { get{ return __iBuyCount.val; }  set{ __iBuyCount.val = value; } }            // 구매 수량
    private  BCryptInt    __iHaveCount = new BCryptInt(true);           // 보유 수량
	public  int     m_iHaveCount { get{ return __iHaveCount.val; }  set{ __iHaveCount.val = value; } }           // 보유 수량
    /// <summary>
    /// UpdateMyItem copies the held count, and for rods and reels the current durability, only when
    /// this flag is true.
    /// </summary>
    public  bool    m_bConsumable = false;              // 소모성 여부(보유 수량 노출 여부)
    public  int     m_iGrade = 1;               // 등급
    private  BCryptInt    __iDuration = new BCryptInt(true);            // 내구도		Item
	public  int     m_iDuration { get{ return __iDuration.val; }  set{ __iDuration.val = value; } }            // 내구도		Item
    private  BCryptInt    __iMaxDuration = new BCryptInt(true);         // 최대 내구도   Item
	public  int     m_iMaxDuration { get{ return __iMaxDuration.val; }  set{ __iMaxDuration.val = value; } }         // 최대 내구도   Item
    private  BCryptInt    __iUpgrade = new BCryptInt(true);             // 강화도      Item
	public  int     m_iUpgrade { get{ return __iUpgrade.val; }  set{ __iUpgrade.val = value; } }             // 강화도      Item
    private  BCryptInt    __iSocket = new BCryptInt(true);              // 보석슬롯수    Item
	public  int     m_iSocket { get{ return __iSocket.val; }  set{ __iSocket.val = value; } }              // 보석슬롯수    Item
    /// <summary>
    /// UpdateMyItem fills this only for rods and reels. It also feeds the option into the full
    /// localized name it builds there.
    /// </summary>
    public  string  m_strRodOption = string.Empty;      // 낚시대 옵션    Item
    /// <summary> 상점 슬롯 종류 </summary>
    public ShopSlot m_slot;
    /// <summary> 장비 박스 : 인벤토리, 창고, 상점진열, 상점진열 EMPTY, 상점진열 ADD </summary>
    public Box      m_box = ShopPanel.s_box;              
    /// <summary> 장비 카테고리 : 낚시대, 릴, 미끼, 줄, 기타, 보석 </summary>
    public Category m_category = Category.Etc;          
    /// <summary> 이벤트 : 판매기간 , 할인기간, 사건사고, 발전소 주의보, 강화할인, 구매할인 </summary>
    public string  m_strLiveEvent = string.Empty;       // 라이브 이벤트
    /// <summary>
    /// The three "original" fields are captured by the gold/cash and package overloads of
    /// SetLiveData just before those overloads overwrite the live price and count.
    /// </summary>
    private  BCryptInt    __iOriginalGoldPrice = new BCryptInt(true);       // 이벤트가 아닌 GoldPrice
	public  int     m_iOriginalGoldPrice { get{ return __iOriginalGoldPrice.val; }  set{ __iOriginalGoldPrice.val = value; } }       // 이벤트가 아닌 GoldPrice
    private  BCryptInt    __iOriginalCashPrice = new BCryptInt(true);       // 이벤트가 아닌 CashPrice
	public  int     m_iOriginalCashPrice { get{ return __iOriginalCashPrice.val; }  set{ __iOriginalCashPrice.val = value; } }       // 이벤트가 아닌 CashPrice
    private  BCryptInt    __iOriginalBuyCount = new BCryptInt(true);        // 이벤트가 아닌 Count
	public  int     m_iOriginalBuyCount { get{ return __iOriginalBuyCount.val; }  set{ __iOriginalBuyCount.val = value; } }        // 이벤트가 아닌 Count
    /// <summary>
    /// The package overload of SetLiveData fills both tiers. The gold/cash overload resets them to
    /// 0, so a row never keeps package tiers after an item price is applied.
    /// </summary>
    private  BCryptInt    __iLiveCashPrice1 = new BCryptInt(true);          // 이벤트 기간 후 Cash
	public  int     m_iLiveCashPrice1 { get{ return __iLiveCashPrice1.val; }  set{ __iLiveCashPrice1.val = value; } }          // 이벤트 기간 후 Cash
    private  BCryptInt    __iLiveCashPrice2 = new BCryptInt(true);          // 이벤트 기간 후 Cash
	public  int     m_iLiveCashPrice2 { get{ return __iLiveCashPrice2.val; }  set{ __iLiveCashPrice2.val = value; } }          // 이벤트 기간 후 Cash
    // 가챠 연계 정보 : 가챠품 연출 및 클라이언트 팝업을 띄우지 않도록하기 위함
    public  string  m_strGachaID = string.Empty;        // 가챠 아이디
    /// <summary>
    /// This keeps -99 until SetGachaLevel runs.
    /// </summary>
    public  int     m_iGachaLevel = -99;            // 매칭되는 가챠 레벨 < 낚시대 레벨

    /// <summary>
    /// Only the rod and reel paths copy this from the table. Every other table constructor sets it
    /// to 999, with gold and cash costs of 0.
    /// </summary>
    private  BCryptInt    __iEquipInitCount = new BCryptInt(true);            // 장비 강화 회수
	public  int     m_iEquipInitCount { get{ return __iEquipInitCount.val; }  set{ __iEquipInitCount.val = value; } }            // 장비 강화 회수
    private  BCryptInt    __iEquipInitGold = new BCryptInt(true);             // 장비 강화 비용
	public  int     m_iEquipInitGold { get{ return __iEquipInitGold.val; }  set{ __iEquipInitGold.val = value; } }             // 장비 강화 비용
    private  BCryptInt    __iEquipInitCash = new BCryptInt(true);             // 장비 강화 c,pearl
	public  int     m_iEquipInitCash { get{ return __iEquipInitCash.val; }  set{ __iEquipInitCash.val = value; } }             // 장비 강화 cash,pearl
    public  int     m_iOpenLevel = 1;                   // 레벨 오픈 Level
    private BCryptInt __iMap = new BCryptInt(true);               // 지역정보(진화장비 정보)
	public  int     m_iMap { get{ return __iMap.val; }  set{ __iMap.val = value; } }	
    private  BCryptInt __iEvoGrade = new BCryptInt(true);            // 장비 강화 단계
	public  int     m_iEvoGrade { get{ return __iEvoGrade.val; }  set{ __iEvoGrade.val = value; } }            // 장비 강화 단계
    private  BCryptInt __iFailCount = new BCryptInt(true);           //강화 실패 횟수
	public  int     m_iFailCount { get{ return __iFailCount.val; }  set{ __iFailCount.val = value; } }           //강화 실패 횟수
    public  int     m_iMaker = 1;                       // 제조사(브랜드) 정보 : 0.게임, 1.일반 ...
    public  bool    m_bEquipInit = false;               // 장비강화 여부
    private  BCryptInt __iEvoDrugRatePremium = new BCryptInt(true);      // 프리미엄 신약 성공 확률
	public  int     m_iEvoDrugRatePremium { get{ return __iEvoDrugRatePremium.val; }  set{ __iEvoDrugRatePremium.val = value; } }      // 프리미엄 신약 성공 확률
    private  BCryptInt __iEvoDrugRateNormal = new BCryptInt(true);       // 일반 신약 성공 확률
	public  int     m_iEvoDrugRateNormal { get{ return __iEvoDrugRateNormal.val; }  set{ __iEvoDrugRateNormal.val = value; } }       // 일반 신약 성공 확률

    // 미리 계산될 수 있는 것
    public  bool    m_bConnectGacha = false;          // 가차 연동
    /// <summary>
    /// Each table-data constructor fills this from LimitedItemInfo.IsExist for the item ID. The
    /// slot constructor leaves it false.
    /// </summary>
    public  bool    m_bLimitedBuyItem = false;        // 한정판 아이템
    /// <summary>
    /// This is set in UpdateMyItem by asking UserInfo whether the copied UID counts as new.
    /// </summary>
    public  bool    m_bNew = false;                   // 내가 가진 장비중에 새로 해금된 장비
    public  bool    m_bBest = false;                  // 인기순으로 몇 개 고정
    /// <summary>
    /// This becomes true in three places: the box constructor when a live package entry exists,
    /// SetGuildData when the guild row is an event, and SetEventTag.
    /// </summary>
    public  bool    m_bEvent = false;                 // 이벤트로 반짝 빛나는 장비
    public  bool    m_bCanDisassemble = false;          // 분해 여부
    public  bool    m_bCanEvolve = false;               // 진화 여부
    public  bool    m_bUseMaterial = false;             // 진화 재료 여부
    public  bool    m_bEvoEquipInit = false;            // 진화장비 오픈 여부
    /// <summary>
    /// This is copied from the owned item in UpdateMyItem, for rods and reels only.
    /// </summary>
    public  bool    m_bLock = false;                    // 예약판매 여부

	/// <summary>
	/// The placeholder rows get very large sort orders so that ascending sorts put them after real
	/// items. Empty uses 999998 and Add and Max use 999999, so Empty comes before Add. Any other
	/// slot value keeps display order 9999 and shop order 0, and it logs an error only when D.L is
	/// true.
	/// </summary>
	public ShopItemData(ShopSlot slot)
	{
        m_slot = slot;
        if (ShopSlot.Empty == slot)
        {
            m_iDisplayOrder = m_iShopOrder = 999998;
        }
        else if (ShopSlot.Add == slot)
        {
            m_iDisplayOrder = m_iShopOrder = 999999;
        }
        else if (ShopSlot.Max == slot)
        {
            m_iDisplayOrder = m_iShopOrder = 999999;
        }
        else if(D.L)
        {
            Debug.LogError("unknown slot: " + slot);
        }
	}

    // EquipInfo<<<<
    /// <summary>
    /// item_rod 데이터 정보로 상점데이터 생성
    /// </summary>
    /// <param name="data"> item_rod 데이터</param>
    public ShopItemData(ItemRodData data)
    {
        // Rod rows copy the item_rod table row field by field and are always Normal slots. This
        // same block is repeated in UpdateEvolutionInfo, so any change here must be made there
        // too.
        m_category          = Category.Rod;
        m_strItemID         = data.m_strID;
        m_strName           = Localization.Get(data.m_strID);
        m_iGoldPrice        = data.m_iBuyGold;
        m_iCashPrice        = data.m_iBuyCash;
        m_iTicketPrice      = data.m_iUpgradeTicketCount;
        m_iShopOrder        = data.m_iShopOrder;
        m_iDisplayOrder     = data.m_iDisplayOrder;
        // The model path is the fixed prefix followed by the table's model name. The reel path
        // uses m_strReelModel instead.
        m_strModelPath      = "Item/Shop/shop_" + data.m_strModel;
        m_strIconId         = data.m_strIcon;
        m_strIconPath       = GameData.GetIconPath(data);
        m_iLevel            = data.m_iLevel;
        m_bConsumable       = GameData.IsConsumable(data.m_strID);
        // A rod is sold with full durability, so the buy count, current durability and max
        // durability all start at the table's max durability.
        m_iBuyCount         = data.m_iMaxDuration;
        m_iDuration         = data.m_iMaxDuration;
        m_iMaxDuration      = data.m_iMaxDuration;
        m_iGrade            = data.m_iGrade;
        m_slot              = ShopSlot.Normal;
        m_iRepairGoldPrice  = data.m_iRepairGoldPrice;
        // The table's repairable flag is kept only when the per-point repair price is positive.
        // For example, a row with repairable set and a price of 0 ends up not repairable.
        if (0 < m_iRepairGoldPrice)
        {
            m_bRepairable       = data.m_bRepairable;
        }
        else
        {
            m_bRepairable       = false;
        }
        m_iSocket           = data.m_iSocket;
        m_bConnectGacha = data.m_bConnectGacha;
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_iOpenLevel        = data.m_iOpenLevel;
        m_iMaker            = data.m_iMaker;
        m_bEquipInit        = data.m_bEquipInit;
        m_iEquipInitCount   = data.m_iEquipInitCount;
        m_iEquipInitGold    = data.m_iEquipInitGold;
        m_iEquipInitCash    = data.m_iEquipInitCash;
        m_bCanDisassemble   = data.m_bCanDisassemble;
        m_bCanEvolve        = data.m_bCanEvolve;
        m_bUseMaterial      = data.m_bUseMaterial;
        m_iMap              = data.m_iMap;
        m_bEvoEquipInit     = data.m_bEvoEquipInit;
        m_iEvoDrugRatePremium = data.m_iEvoDrugRatePremium;
        m_iEvoDrugRateNormal = data.m_iEvoDrugRateNormal;
        
        // A live entry overrides only cash, gold and count. It does not touch shop order or event
        // name, and the table values are not kept in the "original" fields here.
        if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];
         
            m_iCashPrice = livedata.CashPrice;
            m_iGoldPrice = livedata.GoldPrice;
            m_iBuyCount = livedata.Count;
        }
    }

    /// <summary>
    /// item_reel 데이터 정보로 상점데이터 생성
    /// </summary>
    /// <param name="data"> item_reel 데이터</param>
    public ShopItemData(ItemReelData data)
    {
        // Reel rows mirror the rod path without a ticket price, and the model comes from the reel
        // model field. UpdateEvolutionInfo repeats this block as well.
        m_category          = Category.Reel;
        m_strItemID         = data.m_strID;
        m_strName           = Localization.Get(data.m_strID);
        m_iGoldPrice        = data.m_iBuyGold;
        m_iCashPrice        = data.m_iBuyCash;
        m_iShopOrder        = data.m_iShopOrder;
        m_iDisplayOrder     = data.m_iDisplayOrder;
        m_strModelPath      = "Item/Shop/shop_" + data.m_strReelModel;
        m_strIconId         = data.m_strIcon;
        m_strIconPath       = GameData.GetIconPath(data);
        m_iLevel            = data.m_iLevel;
        m_bConsumable       = GameData.IsConsumable(data.m_strID);
        m_iBuyCount         = data.m_iMaxDuration;
        m_iDuration         = data.m_iMaxDuration;
        m_iMaxDuration      = data.m_iMaxDuration;
        m_iGrade            = data.m_iGrade;
        m_slot              = ShopSlot.Normal;
        m_iRepairGoldPrice  = data.m_iRepairGoldPrice;
        if (0 < m_iRepairGoldPrice)
        {
            m_bRepairable       = data.m_bRepairable;
        }
        else
        {
            m_bRepairable       = false;
        }
        m_iSocket           = data.m_iSocket;
        m_bConnectGacha     = data.m_bConnectGacha;
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_iOpenLevel        = data.m_iOpenLevel;
        m_iMaker            = data.m_iMaker;
        m_bEquipInit        = data.m_bEquipInit;
        m_iEquipInitCount   = data.m_iEquipInitCount;
        m_iEquipInitGold    = data.m_iEquipInitGold;
        m_iEquipInitCash    = data.m_iEquipInitCash;
        m_bCanDisassemble   = data.m_bCanDisassemble;
        m_bCanEvolve        = data.m_bCanEvolve;
        m_bUseMaterial      = data.m_bUseMaterial;
        m_iMap              = data.m_iMap;
        m_bEvoEquipInit     = data.m_bEvoEquipInit;
        m_iEvoDrugRatePremium = data.m_iEvoDrugRatePremium;
        m_iEvoDrugRateNormal = data.m_iEvoDrugRateNormal;

        if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];

            m_iCashPrice = livedata.CashPrice;
            m_iGoldPrice = livedata.GoldPrice;
            m_iBuyCount = livedata.Count;
        }
    }

    /// <summary>
    /// item_bait 데이터 정보로 상점데이터 생성
    /// </summary>
    /// <param name="data"> item_bait 데이터</param>
    public ShopItemData(ItemBaitData data)
    {
        // Bait rows are category Lure. Their buy count is the table count, not a durability, and
        // durability, repair and socket fields keep their initial values.
        m_category        = Category.Lure;
        m_strItemID       = data.m_strID;
        m_strName         = Localization.Get(data.m_strID);
        m_iGoldPrice      = data.m_iBuyGold;
        m_iCashPrice      = data.m_iBuyCash;
        m_iShopOrder      = data.m_iShopOrder;
        m_iDisplayOrder   = data.m_iDisplayOrder;
        m_strModelPath    = "Item/Shop/shop_" + data.m_strModel;
        m_strIconId       = data.m_strIcon;
        m_strIconPath     = GameData.GetIconPath(data);
        m_iLevel          = data.m_iLevel;
        m_bConsumable     = GameData.IsConsumable(data.m_strID);
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_iBuyCount       = data.m_iCount;
        m_iGrade          = data.m_iGrade;
        m_slot            = ShopSlot.Normal;
        m_iOpenLevel      = data.m_iOpenLevel;
        m_iMaker          = data.m_iMaker;
        m_bEquipInit = false;
        // For non-equipment rows, 999 equip-init count with zero gold and cash cost is the value
        // set used by every non-rod, non-reel constructor.
        m_iEquipInitCount = 999;
        m_iEquipInitGold = 0;
        m_iEquipInitCash = 0;
        m_iEvoDrugRatePremium = 0;
        m_iEvoDrugRateNormal = 0;

        if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];
            
            m_iCashPrice = livedata.CashPrice;
            m_iGoldPrice = livedata.GoldPrice;
            m_iBuyCount = livedata.Count;
        }
    }

    /// <summary>
    /// item_line 데이터 정보로 상점데이터 생성
    /// </summary>
    /// <param name="data"> item_line 데이터</param>
    public ShopItemData(ItemLineData data)
    {
        // Line rows follow the bait path field for field. Only the category and the source table
        // differ.
        m_category        = Category.Line;
        m_strItemID       = data.m_strID;
        m_strName         = Localization.Get(data.m_strID);
        m_iGoldPrice      = data.m_iBuyGold;
        m_iCashPrice      = data.m_iBuyCash;
        m_iShopOrder      = data.m_iShopOrder;
        m_iDisplayOrder   = data.m_iDisplayOrder;
        m_strModelPath    = "Item/Shop/shop_" + data.m_strModel;
        m_strIconId       = data.m_strIcon;
        m_strIconPath     = GameData.GetIconPath(data);
        m_iLevel          = data.m_iLevel;
        m_bConsumable     = GameData.IsConsumable(data.m_strID);
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_iBuyCount       = data.m_iCount;
        m_iGrade          = data.m_iGrade;
        m_slot            = ShopSlot.Normal;
        m_iOpenLevel      = data.m_iOpenLevel;
        m_iMaker          = data.m_iMaker;
        m_bEquipInit = false;
        m_iEquipInitCount = 999;
        m_iEquipInitGold = 0;
        m_iEquipInitCash = 0;
        m_iEvoDrugRatePremium = 0;
        m_iEvoDrugRateNormal = 0;

        if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];

            m_iCashPrice = livedata.CashPrice;
            m_iGoldPrice = livedata.GoldPrice;
            m_iBuyCount = livedata.Count;
        }
    }

    /// <summary>
    /// item_etc 데이터 정보로 상점데이터 생성
    /// </summary>
    /// <param name="data"> item_etc 데이터</param>
    public ShopItemData(ItemEtcData data)
    {
        m_category        = Category.Etc;
        m_strItemID       = data.m_strID;
        m_strName         = Localization.Get(data.m_strID);
        m_iGoldPrice      = data.m_iBuyGold;
        m_iCashPrice      = data.m_iBuyCash;
        m_iShopOrder      = data.m_iShopOrder;
        m_iDisplayOrder   = data.m_iDisplayOrder;
        m_strModelPath    = "Item/Shop/shop_" + data.m_strModel;
        m_strIconId       = data.m_strIcon;
        // Unlike the equipment rows, the icon path here is the fixed prefix plus the table icon
        // ID, not a path from GameData.GetIconPath.
        m_strIconPath     = "Item/ShopV4Icon/" + data.m_strIcon;
        m_iLevel          = data.m_iLevel;
        m_bConsumable     = GameData.IsConsumable(data.m_strID);
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_iBuyCount       = data.m_iCount;
        m_iGrade          = data.m_iGrade;
        m_slot            = ShopSlot.Normal;
        m_iOpenLevel      = data.m_iOpenLevel;
        m_iMaker          = data.m_iMaker;
        m_bEquipInit = false;
        m_iEquipInitCount = 999;
        m_iEquipInitGold = 0;
        m_iEquipInitCash = 0;
        m_iEvoDrugRatePremium = 0;
        m_iEvoDrugRateNormal = 0;

        if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];

            m_iCashPrice = livedata.CashPrice;
            m_iGoldPrice = livedata.GoldPrice;
            m_iBuyCount = livedata.Count;
        }
    }
    /// <summary>
    /// Jewellery rows are category Etc. No model path, level, open level or maker is copied, so the
    /// model path stays empty and open level and maker keep their initial 1. The icon path is built
    /// from the fixed prefix.
    /// </summary>
    public ShopItemData(JewelleryData data)
    {
        m_category = Category.Etc;
        m_strItemID = data.m_strID;
        m_strName = Localization.Get(data.m_strID);
        m_iGoldPrice = data.m_iBuy_Gold;
        m_iCashPrice = data.m_iBuy_Cash;
        m_iShopOrder = data.m_iShopOrder;
        m_iDisplayOrder = data.m_iDisplayOrder;
        m_strIconId = data.m_strIconID;
        m_strIconPath = "Item/ShopV4Icon/" + data.m_strIconID;
        m_bConsumable = GameData.IsConsumable(data.m_strID);
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_iBuyCount = data.m_iCount;
        m_iGrade = data.m_iGrade;
        m_slot = ShopSlot.Normal;
        m_bEquipInit = false;
        m_iEquipInitCount = 999;
        m_iEquipInitGold = 0;
        m_iEquipInitCash = 0;
        m_iEvoDrugRatePremium = 0;
        m_iEvoDrugRateNormal = 0;

        if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];

            m_iCashPrice = livedata.CashPrice;
            m_iGoldPrice = livedata.GoldPrice;
            m_iBuyCount = livedata.Count;
        }
    }
    /// <summary>
    /// item_material 데이터 정보로 상점데이터 생성
    /// </summary>
    /// <param name="data"> item_material 데이터</param>
    public ShopItemData(ItemMaterialData data)
    {
        // Material rows are category Etc and take their icon path from
        // GameData.GetMaterialIconPath by item ID. No model path, open level or maker is copied,
        // and m_slot is not assigned.
        m_category      = Category.Etc;
        m_strItemID     = data.m_strID;
        m_strName       = Localization.Get(data.m_strID);
        m_iLevel        = data.m_iLevel;
        m_iGoldPrice    = data.m_iBuyGold;
        m_iCashPrice    = data.m_iBuyCash;
        m_iShopOrder    = data.m_iShopOrder;
        m_iDisplayOrder = data.m_iDisplayOrder;
        m_iGrade        = data.m_iGrade;
        m_iBuyCount     = data.m_iCount;
        m_strIconId     = data.m_strIcon;
        m_strIconPath   = GameData.GetMaterialIconPath(data.m_strID);
        m_bConsumable = GameData.IsConsumable(data.m_strID);
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_bEquipInit = false;
        m_iEquipInitCount = 999;
        m_iEquipInitGold = 0;
        m_iEquipInitCash = 0;
        m_iEvoDrugRatePremium = 0;
        m_iEvoDrugRateNormal = 0;

        if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];

            m_iCashPrice = livedata.CashPrice;
            m_iGoldPrice = livedata.GoldPrice;
            m_iBuyCount = livedata.Count;
        }
    }
    // EquipInfo>>>


    /// <summary> 박스 데이터 </summary>
    public ShopItemData(ItemBoxData data)
    {
        // Box rows use Category.Hit and a display order of 0, and the model path is built from the
        // item ID itself. CreateOrNull has no branch for boxes, so these rows come only from
        // calling this constructor directly.
        m_category = Category.Hit;
        m_strItemID = data.m_strID;
        m_strName = Localization.Get(data.m_strID);
        m_iGoldPrice = data.m_iBuyGold;
        m_iCashPrice = data.m_iBuyCash;
        m_iCashDiscountPrice1 = data.m_iBuyCash1;
        m_iCashDiscountPrice2 = data.m_iBuyCash2;
        m_iShopOrder = data.m_iShopOrder;
        m_iDisplayOrder = 0;
        m_strModelPath = "Item/Shop/shop_" + data.m_strID;
        m_strIconId = data.m_strIcon;
        m_strIconPath = GameData.GetBoxIconPath(data.m_strID);
        m_iLevel = data.m_iLevel;
        m_bConsumable = GameData.IsConsumable(data.m_strID);
        m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
        m_iBuyCount = data.m_iCount;
        m_iGrade = data.m_iGrade;
        m_slot = ShopSlot.Normal;
        m_bEquipInit = false;
        m_iEquipInitCount = 999;
        m_iEquipInitGold = 0;
        m_iEquipInitCash = 0;
        m_iEvoDrugRatePremium = 0;
        m_iEvoDrugRateNormal = 0;

        // Boxes look up live package prices, not item prices. A match replaces cash and both
        // discount tiers, leaves gold and count untouched, and marks the row as an event with the
        // entry's event name.
        if (LiveShopPackagePriceInfo.InstanceList.ContainsKey(m_strItemID))
        {
            LiveShopPackagePriceInfo livedata = LiveShopPackagePriceInfo.InstanceList[m_strItemID];

            m_iCashPrice = livedata.CashPrice;
            m_iCashDiscountPrice1 = livedata.CashPrice1;
            m_iCashDiscountPrice2 = livedata.CashPrice2;

            m_bEvent = true;
            m_strLiveEvent = livedata.EventName;
        }
    }
    

    /// <summary>
    ///  특정 itemdata 정보로 ShopItemData 팩토리 메소드
    /// </summary>
	public static ShopItemData Create(string strItemID)
    {
        // Create never returns null. An ID that CreateOrNull cannot resolve becomes an Empty
        // placeholder with orders of 999998.
        ShopItemData d = CreateOrNull(strItemID);
        if (null == d)
        {
            return new ShopItemData(ShopSlot.Empty);
        }
        return d;
    }
    public static ShopItemData CreateOrNull(string strItemID)
    {
        // The table checks run in a fixed order: rod, reel, lure, line, pearl, etc, material. The
        // first predicate that accepts the ID decides the constructor, so an ID accepted by two
        // predicates gets the earlier type.
        if (GameData.IsRod(strItemID))
        {
            ItemRodData data = GameData.GetItemRod(strItemID);
            return new ShopItemData(data);
        }
        else if (GameData.IsReel(strItemID))
        {
            ItemReelData data = GameData.GetItemReel(strItemID);
            return new ShopItemData(data);
        }
        else if (GameData.IsLure(strItemID))
        {
            ItemBaitData data = GameData.GetItemBait(strItemID);
            return new ShopItemData(data);
        }
        else if (GameData.IsLine(strItemID))
        {
            ItemLineData data = GameData.GetItemLine(strItemID);
            return new ShopItemData(data);
        }
        else if (GameData.IsPearl(strItemID))
        {
            JewelleryData data = GameData.GetJewelleryInfo(strItemID, 0);
            return new ShopItemData(data);
        }
        else if (GameData.IsEtc(strItemID))
        {
            ItemEtcData data = GameData.GetItemEtc(strItemID);
            return new ShopItemData(data);
        }
        else if (GameData.IsMaterial(strItemID))
        {
            ItemMaterialData data = GameData.GetItemMaterial(strItemID);
            return new ShopItemData(data);
        }

        // The literal IDs "add" and "empty" are tested only after every table check has failed,
        // and they map to the placeholder slot constructor.
        if ("add" == strItemID)
        {
            return new ShopItemData(ShopSlot.Add);
        }

        if ("empty" == strItemID)
        {
            return new ShopItemData(ShopSlot.Empty);
        }

        if (D.L)
        {
            // The log happens only when D.L is true. Either way, an unresolved ID returns null
            // here, and Create replaces that with an Empty row.
            Debug.LogError("ShopItemData.Create, fail, not exists, " + strItemID);
        }
        // only identifier
        return null;
    }

    /// <summary> 슬롯인덱스 전달 </summary>
    public void SetEmptySlotIdx(int idx)
    {        
        m_iEmptySlotIdx = idx;
    }

    /// <summary> 가챠레벨 전달 </summary>
    public void SetGachaLevel(int iLevel)
    {
        m_iGachaLevel = m_iLevel;
    }

    /// <summary> 가챠 ID 전달 </summary>
    public void SetGachaID(string strGachaID)
    {
        m_strGachaID = strGachaID;
    }

    /// <summary>
    /// .UpdateMyItem : 내 장비 1개에 대해 상점데이터 생성
    /// </summary>
    public void UpdateMyItem(FishingItem item)
    {
        // Call this only after a table constructor has run, because it reads m_category,
        // m_bConsumable, max durability and repair price from the table data.
        m_nItemUID = item.m_nItemUID;
        m_bNew = UserInfo.Instance.IsNewItem(m_nItemUID);       // 새로 획득한 장비인가 
        m_box = Box.MyKit;
        // 내구도 설정
        if (m_category == Category.Rod || m_category == Category.Reel)
        {
            // 옵션 보여준다.
            m_strRodOption = item.m_strAttr;
            // For rods and reels, the plain localized name is replaced by a full name built from
            // the item ID, upgrade, option and evolution grade.
            m_strName = GameData.LocalizationRodFullName(item.m_strItemID, item.m_iUpgrade, m_strRodOption, item.m_iEvoGrade);
            if (D.L)
            {
                Debug.Log(string.Format("Lock: {0}, EvoGrade: {1}, FailCount: {2}", item.m_bLock, item.m_iEvoGrade, item.m_iFailCount));
            }
            m_bLock = item.m_bLock;
            m_iEvoGrade = item.m_iEvoGrade;
            m_iFailCount = item.m_iFailCount;
        }
        // Held counts are copied only for consumable rows. For rods and reels the item count also
        // becomes current durability, which is why the total repair cost is computed right after
        // it.
        if (m_bConsumable)
        {
            if (m_category == Category.Rod || m_category == Category.Reel)
            {
                m_iHaveCount = m_iDuration = item.m_iCount;
                // For example, max durability 100, current 70 and per-point price 5 give (100 -
                // 70) * 5 = 150.
                m_iTotalRepairGoldPrice = (m_iMaxDuration - m_iDuration) * m_iRepairGoldPrice;
                m_iUpgrade = item.m_iUpgrade;
            }
            else
            {
                m_iHaveCount = item.m_iCount;
            }
        }

        // 판매가 결정
        m_iSellGoldPrice = 0;
        if (m_nItemUID > 0)
        {
            if (m_category == Category.Rod)
            {
                ItemRodData itemRod = GameData.GetItemRod(m_strItemID);
                m_iSellGoldPrice = itemRod.m_iSellGold;
            }
            else if (m_category == Category.Reel)
            {
                ItemReelData itemReel = GameData.GetItemReel(m_strItemID);
                m_iSellGoldPrice = itemReel.m_iSellGold;
            }
            else if (m_category == Category.Line)
            {
                ItemLineData itemLine = GameData.GetItemLine(m_strItemID);
                // The unit price uses integer division, and the remainder is dropped. For example,
                // a table sell gold of 100 for a count of 30 gives 3 per unit, so 20 held sells
                // for 60.
                int unitPrice = itemLine.m_iSellGold / itemLine.m_iCount;
                // This multiplies by m_iHaveCount, which the consumable branch above refreshes
                // only when m_bConsumable is true.
                m_iSellGoldPrice = unitPrice * m_iHaveCount;
            }
            else if (m_category == Category.Lure)
            {
                ItemBaitData itemBait = GameData.GetItemLure(m_strItemID);
                int unitPrice = itemBait.m_iSellGold / itemBait.m_iCount;
                m_iSellGoldPrice = unitPrice * m_iHaveCount;
            }
            
        }            
    }

    /// <summary>
    /// 진화장비의 경우 재료장비로 사용된 후 결과 장비의 정보를 다시 갱신해준다.
    /// </summary>
    public void UpdateEvolutionInfo(FishingItem item)
    {
        // Only rods and reels are reloaded, from the table row of the owned item's current ID, and
        // the category stays as it was. Any other category skips straight to UpdateMyItem.
        if (m_category == Category.Rod)
        {
            ItemRodData data = GameData.GetItemRod(item.m_strItemID);
            m_strItemID = data.m_strID;
            m_strName = Localization.Get(data.m_strID);
            m_iGoldPrice = data.m_iBuyGold;
            m_iCashPrice = data.m_iBuyCash;
            m_iTicketPrice = data.m_iUpgradeTicketCount;
            m_iShopOrder = data.m_iShopOrder;
            m_iDisplayOrder = data.m_iDisplayOrder;
            m_strModelPath = "Item/Shop/shop_" + data.m_strModel;
            m_strIconId = data.m_strIcon;
            m_strIconPath = GameData.GetIconPath(data);
            m_iLevel = data.m_iLevel;
            m_bConsumable = GameData.IsConsumable(data.m_strID);
            m_iBuyCount = data.m_iMaxDuration;
            m_iDuration = data.m_iMaxDuration;
            m_iMaxDuration = data.m_iMaxDuration;
            m_iGrade = data.m_iGrade;
            m_slot = ShopSlot.Normal;
            m_iRepairGoldPrice = data.m_iRepairGoldPrice;
            if (0 < m_iRepairGoldPrice)
            {
                m_bRepairable = data.m_bRepairable;
            }
            else
            {
                m_bRepairable = false;
            }
            m_iSocket = data.m_iSocket;
            m_bConnectGacha = data.m_bConnectGacha;
            m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
            m_iOpenLevel = data.m_iOpenLevel;
            m_iMaker = data.m_iMaker;
            m_bEquipInit = data.m_bEquipInit;
            m_iEquipInitCount = data.m_iEquipInitCount;
            m_iEquipInitGold = data.m_iEquipInitGold;
            m_iEquipInitCash = data.m_iEquipInitCash;
            m_bCanDisassemble = data.m_bCanDisassemble;
            m_bCanEvolve = data.m_bCanEvolve;
            m_bUseMaterial = data.m_bUseMaterial;
            m_iMap = data.m_iMap;
            m_bEvoEquipInit = data.m_bEvoEquipInit;
            m_iEvoDrugRatePremium = data.m_iEvoDrugRatePremium;
            m_iEvoDrugRateNormal = data.m_iEvoDrugRateNormal;

            if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
            {
                LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];

                m_iCashPrice = livedata.CashPrice;
                m_iGoldPrice = livedata.GoldPrice;
                m_iBuyCount = livedata.Count;
            }
        }
        else if (m_category == Category.Reel)
        {
            ItemReelData data = GameData.GetItemReel(item.m_strItemID);
            m_strItemID = data.m_strID;
            m_strName = Localization.Get(data.m_strID);
            m_iGoldPrice = data.m_iBuyGold;
            m_iCashPrice = data.m_iBuyCash;
            m_iShopOrder = data.m_iShopOrder;
            m_iDisplayOrder = data.m_iDisplayOrder;
            m_strModelPath = "Item/Shop/shop_" + data.m_strReelModel;
            m_strIconId = data.m_strIcon;
            m_strIconPath = GameData.GetIconPath(data);
            m_iLevel = data.m_iLevel;
            m_bConsumable = GameData.IsConsumable(data.m_strID);
            m_iBuyCount = data.m_iMaxDuration;
            m_iDuration = data.m_iMaxDuration;
            m_iMaxDuration = data.m_iMaxDuration;
            m_iGrade = data.m_iGrade;
            m_slot = ShopSlot.Normal;
            m_iRepairGoldPrice = data.m_iRepairGoldPrice;
            if (0 < m_iRepairGoldPrice)
            {
                m_bRepairable = data.m_bRepairable;
            }
            else
            {
                m_bRepairable = false;
            }
            m_iSocket = data.m_iSocket;
            m_bConnectGacha = data.m_bConnectGacha;
            m_bLimitedBuyItem = LimitedItemInfo.IsExist(data.m_strID);
            m_iOpenLevel = data.m_iOpenLevel;
            m_iMaker = data.m_iMaker;
            m_bEquipInit = data.m_bEquipInit;
            m_iEquipInitCount = data.m_iEquipInitCount;
            m_iEquipInitGold = data.m_iEquipInitGold;
            m_iEquipInitCash = data.m_iEquipInitCash;
            m_bCanDisassemble = data.m_bCanDisassemble;
            m_bCanEvolve = data.m_bCanEvolve;
            m_bUseMaterial = data.m_bUseMaterial;
            m_iMap = data.m_iMap;
            m_bEvoEquipInit = data.m_bEvoEquipInit;
            m_iEvoDrugRatePremium = data.m_iEvoDrugRatePremium;
            m_iEvoDrugRateNormal = data.m_iEvoDrugRateNormal;

            if (LiveShopItemPriceInfo.InstanceList.ContainsKey(m_strItemID))
            {
                LiveShopItemPriceInfo livedata = LiveShopItemPriceInfo.InstanceList[m_strItemID];

                m_iCashPrice = livedata.CashPrice;
                m_iGoldPrice = livedata.GoldPrice;
                m_iBuyCount = livedata.Count;
            }
        }

        // This runs last so that owned-item state, such as count as durability, lock and evolution
        // grade, replaces the table defaults that the reload just wrote.
        UpdateMyItem(item);
    }

    /// <summary>
    /// This returns the 1-to-4 index of the fish-size bucket with the strictly largest value. Ties
    /// fall to the smaller index. For example, values 0.1, 0.4, 0.4, 0.1 for 25/50/75/100: 100 is
    /// not largest, 75 does not beat 50, and 50 beats 25, so the result is 2.
    /// </summary>
    public static int BaitSize(ItemBaitData bait)
    {
        if (bait.m_fFishSize100 > bait.m_fFishSize25 && bait.m_fFishSize100 > bait.m_fFishSize50 && bait.m_fFishSize100 > bait.m_fFishSize75)
        {
            return 4;
        }
        else if (bait.m_fFishSize75 > bait.m_fFishSize25 && bait.m_fFishSize75 > bait.m_fFishSize50)
        {
            return 3;
        }
        else if (bait.m_fFishSize50 > bait.m_fFishSize25)
        {
            return 2;
        }
        return 1;
    }
    // <- GuildInfo
    public void SetGuildData(GuildShopData data)
    {
        // Guild rows take point prices, level, count and order from the guild table. The event
        // name is set to "EVENT" only when the flag is true and is not cleared when it is false.
        m_iPointPrice = data.m_iBuyGuildPoint;
        m_iPointDiscountPrice = data.m_iBuyGuildPointEvent;
        m_iLevel = data.m_iLevel;
        m_iBuyCount = data.m_iItemCount;
        m_iShopOrder = data.m_iShopOrder;
        m_bEvent = data.m_bEvent;
        if (m_bEvent)
        {
            m_strLiveEvent = "EVENT";
        }
    }
    public void SetLiveData(LiveGuildShopItemPriceInfo livedata)
    {
        // A null entry leaves the row unchanged. Otherwise the shop order and both point prices
        // are always replaced.
        if (null == livedata)
        {
            return;
        }
        m_iShopOrder = livedata.ShopOrder;
        m_iPointPrice = livedata.PointPrice;
        m_iPointDiscountPrice = livedata.PointDiscountPrice;
        // A count of 0 or less keeps the existing buy count, but the event name is always
        // overwritten, even when the new name is empty.
        if (0 < livedata.Count)
        {
            m_iBuyCount = livedata.Count;
        }
        m_strLiveEvent = livedata.EventName;
    }

    // LiveInfo(Gold/Cash)
    public void SetLiveData(LiveShopItemPriceInfo livedata)
    {
        if (null == livedata)
        {
            return;
        }
        // The originals are captured from the current fields at call time. They therefore include
        // any live prices a constructor already applied.
        m_iOriginalGoldPrice = m_iGoldPrice;
        m_iOriginalCashPrice = m_iCashPrice;
        m_iOriginalBuyCount = m_iBuyCount;

        m_iShopOrder = livedata.ShopOrder;
        m_iGoldPrice = livedata.GoldPrice;
        m_iCashPrice = livedata.CashPrice;
        // As in the guild overload, the live count replaces the buy count only when it is
        // positive.
        if (0 < livedata.Count)
        {
            m_iBuyCount = livedata.Count;
        }

        m_iLiveCashPrice1 = 0;
        m_iLiveCashPrice2 = 0;
        m_strLiveEvent = livedata.EventName;
    }

    public void SetLiveData(LiveShopPackagePriceInfo livedata)
    {
        if (null == livedata)
        {
            return;
        }
        m_iOriginalGoldPrice = m_iGoldPrice;
        m_iOriginalCashPrice = m_iCashPrice;
        m_iOriginalBuyCount = m_iBuyCount;

        m_iShopOrder = livedata.ShopOrder;
        // Package pricing forces gold to 0, so MakePriceType and MakePriceInt, given these fields,
        // move on to shell or cash. The buy count is left as it was.
        m_iGoldPrice = 0;
        m_iCashPrice = livedata.CashPrice;
        m_iLiveCashPrice1 = livedata.CashPrice1;
        m_iLiveCashPrice2 = livedata.CashPrice2;
        m_strLiveEvent = livedata.EventName;
    }

    /// <summary> 이벤트 태그 설정 </summary>
    public void SetEventTag(bool bEvent)
    {
        m_bEvent = bEvent;
    }

    /// <summary> 인기순 강제(Only Mileage상점) </summary>
    public void SetBestTag(bool bBest)
    {
        m_bBest = bBest;
    }



    /// <summary> PriceType의 체크및 연동 </summary>
    public static PriceType MakePriceType(int gold, int shell, int dollar)
    {
        // The priority is gold, then shell, then dollar: the first positive value picks the type.
        // For example, (0, 0, 5) gives Cash, and all zero or negative inputs fall back to Gold.
        if (0 < gold)
        {
            return PriceType.Gold;
        }
        else if (0 < shell)
        {
            return PriceType.Shell;
        }
        else if (0 < dollar)
        {
            return PriceType.Cash;
        }
        return PriceType.Gold;
    }


    /// <summary> 
    /// 가격정보 변환
    /// </summary>
    /// <param name="gold"> gold 가격 </param>
    /// <param name="shell"> shell 가격 </param>
    /// <param name="dollar"> dollar 가격</param>
    /// <returns></returns>
    public static string MakePriceString(int gold, int shell, int dollar)
    {
        // This uses the same priority as MakePriceType, except that the last branch returns dollar
        // whatever its value. So (0, 0, 0) gives "0", and (0, 0, -3) gives "-3".
        if (0 < gold)
        {
            return gold.ToString();
        }
        else if (0 < shell)
        {
            return shell.ToString();
        }
        else
        {
            return dollar.ToString();
        }
    }

    /// <summary>
    /// This is the integer form of MakePriceString, with the same order and the same unconditional
    /// dollar fallback.
    /// </summary>
    public static int MakePriceInt(int gold, int shell, int dollar)
    {
        if (0 < gold)
        {
            return gold;
        }
        else if (0 < shell)
        {
            return shell;
        }
        else
        {
            return dollar;
        }
    }

    /// <summary> 비교 </summary>
    public static int CompareDisplayOrder(ShopItemData a, ShopItemData b)
    {
        // The comparers return -1, 0 or 1 from direct comparisons instead of subtracting, so
        // values far apart, such as the 999999 placeholders against negative orders, cannot
        // overflow. Lists sort in ascending order.
        if (a.m_iDisplayOrder == b.m_iDisplayOrder)
        {
            return 0;
        }
        else if (a.m_iDisplayOrder > b.m_iDisplayOrder)
        {
            return 1;
        }
        return -1;
    }

    /// <summary> 
    /// 상점진열순 비교
    /// </summary>
    /// <param name="a"> ShopItemData a</param>
    /// <param name="b"> ShopItemData b</param>
    /// <returns> a,b 대소 비교 수치</returns>
    public static int CompareShopOrder(ShopItemData a, ShopItemData b)
    {
        if (a.m_iShopOrder == b.m_iShopOrder)
        {
            return 0;
        }
        else if (a.m_iShopOrder > b.m_iShopOrder)
        {
            return 1;
        }
        return -1;
    }

    /// <summary> 
    /// 카테고리 순으로 리스트 정렬
    /// </summary>
    /// <param name="a"> ShopItemData a</param>
    /// <param name="b"> ShopItemData b</param>
    /// <returns> a,b 대소 비교 수치</returns>
    public static int CompareCategory(ShopItemData a, ShopItemData b)
    {
        // The category order follows the enum's underlying integer values, not the order in which
        // the categories are declared in text.
        int aa = (int)a.m_category;
        int bb = (int)b.m_category;
        if (aa == bb)
        {
            return 0;
        }
        else if (aa > bb)
        {
            return 1;
        }
        return -1;
    }

    /// <summary> 
    /// 마이킷 아이템 리스트 순으로 정렬
    /// </summary>
    /// <param name="a"> ShopItemData a</param>
    /// <param name="b"> ShopItemData b</param>
    /// <returns> a,b 대소 비교 수치</returns>
    public static int CompareMyKit(ShopItemData a, ShopItemData b)
    {
        // My-kit lists are grouped by category first, and within a category they are ordered by
        // display order.
        int r = CompareCategory(a, b);
        if (r != 0)
        {
            return r;
        }
        else
        {
            return CompareDisplayOrder(a, b);
        }
    }

    /// <summary> 
    /// 만들어진 Itemdata List 디버그로 콘솔 출력 
    /// </summary>
    /// <param name="list"> list 정보 </param>
    /// <returns> list 스트링 </returns>
    public static string PrintShopItemDataList(List<ShopItemData> list)
    {
        // The loop appends one line per item: ID, category name, category number and display
        // order. The string is returned whether or not D.L allows the log.
        string result = string.Empty;
        foreach (ShopItemData s in list)
        {
            result += string.Format("{0}: {1}({2}), {3}\n", s.m_strItemID, s.m_category, (int)s.m_category, s.m_iDisplayOrder);
        }

        if (D.L)
        {
            Debug.LogError(result);
        }

        return result;
    }
}
