/*
 * Runs one live-sync round trip with the server and applies its reply to the client's static game
 * state. The coroutine locks input and shows a loading indicator, builds a JSON request with
 * device and session fields, and polls each frame until SendSeqAfter reports the raw reply. After
 * the retry and web-error checks it parses the response and replaces cached lists: shop, package,
 * gacha, in-app and energy prices, map bonus events, aquarium sales, banners, the user's aquariums
 * and their fish, and daily and map quest completion. The built response object then goes to
 * ProcResponseAfter, which is handed the caller's callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;



partial class PhpManager : MonoBehaviour
{
    /// <summary>
    /// Coroutine behind SendRequest. The callback is reached by one of two paths: directly with
    /// return code 200 when EndWeb2 rejects the reply, or wrapped in a lambda passed to
    /// ProcResponseAfter at the end. When CheckRetryFail reports a failure, control goes to
    /// CheckRetryFailAfter and this method never calls func.
    /// </summary>
    private IEnumerator SendAfter( FishingReqSyncLive req, FishingReqSyncLive.ResFunc func )
    {
        // Input stays locked and the loading indicator stays up for the whole network wait; both
        // are released together once the reply has arrived.
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        // Waits one frame, so building and sending the request starts on the frame after the lock
        // and loading call.
        yield return null;

    
        JSONObject jreq = JSONObject.obj;
        // The request body names the API with req.ToString(), then adds device model, language,
        // country, library version, OS version, the test-server flag and the last load date.
        jreq.SetField( "api", req.ToString() );
        jreq.SetField( "device", SystemInfo.deviceModel );
        jreq.SetField( "device_language", PluginInfo.GetLanguage() );
        jreq.SetField( "device_country", PluginInfo.GetCountry() );
        jreq.SetField( "libver", PluginInfo.GetMercuryVersion() );
        jreq.SetField( "osver", SystemInfo.operatingSystem );
        jreq.SetField( "is_test_mercury", UserInfo.UseTestMercury );
        jreq.SetField( "last_load_date", UserInfo.LastLoadData );

        // Runs to completion with the request object before anything else is added, so the request
        // is not sent until it finishes.
        yield return StartCoroutine( this.SetLastFightingLogAfter( jreq ) );

        // The guild aquarium count is sent only for users in a guild. It is read before this
        // method clears and rebuilds m_listAquariumGuild further down, so it reflects the list
        // from the previous sync.
        if ( GuildInfo.GuildUID != 0 )
        {
            jreq.SetField( "guild_aqua_count", UserInfo.Data.m_listAquariumGuild.Count );
        }

        // SendSeqAfter reports through a callback, so the reply is caught in these two locals. The
        // flag stays true until the callback sets webres and clears it.
        string webres = null;
        bool   snding = true;
        StartCoroutine( this.SendSeqAfter(jreq, (webres1) => {
            webres = webres1;
            snding = false;
        }));

        // Polls once per frame and does not block the main thread. Execution resumes on the first
        // frame after the send callback has run.
        while ( snding )
        {
                yield return null;
        }


        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();

        // A failed retry sequence hands control to CheckRetryFailAfter and stops here. No response
        // object is built and func is not called on this path.
        if ( this.CheckRetryFail() )
        {
            StartCoroutine( this.CheckRetryFailAfter() );
            yield break;
        }

        string webtext;
        // When EndWeb2 cannot produce text from the reply, the caller gets a fresh response whose
        // return code is forced to 200 and no JSON is parsed. Every cache update below is skipped
        // in that case.
        if ( !this.EndWeb2( webres, out webtext ) )
        {
            FishingResSyncLive res_err = req.NewRes;
            res_err.m_iReturnCode = 200;
            func( res_err );
            yield break;
        }


        JSONObject json = new JSONObject( webtext );
        JSONObject jresult = json["result"];
        JSONObject jres    = json["res"];

        // Stays -1 when the result object has no "code" field, so the response then carries -1 as
        // its return code.
        int code = -1;
        if ( jresult.IsExists("code") )
        {
            code = jresult["code"].safeInt;
        }

        string message = jresult["message"].safeStr;

        // CheckReturn gets the code and message before anything is applied, and the sync continues
        // whatever the code is. The fail-dependent sections are gated later on res.IsReturnFail.
        this.CheckReturn( req, code, message );

        // ProcWaitingAfter is given the response body and waited on fully before the response
        // object is created and the caches are rewritten.
        yield return StartCoroutine( this.ProcWaitingAfter( jres ) );

        FishingResSyncLive res = req.NewRes;

        // The response object is created from the request, filled with the common fields and
        // stamped with the server code. IsReturnFail, checked further down, is read from this
        // object.
        res.SetCommonRes( jres );
        res.m_iReturnCode = code;

        UserInfo.NoticeVersion = jres["ticker_notice"].safeInt;

        JSONObject jarr;

        // 상점 가격 동기
        jarr = jres[ "shop_item_price_list" ];
        // Each price list is replaced with a new List only when the key holds a JSON array. If the
        // key is missing or has another type, the previous LastList is kept unchanged rather than
        // emptied.
        if ( jarr.type == JSONObject.Type.ARRAY )
        {
            // A new list is assigned instead of clearing the old one, so entries from an earlier
            // sync do not survive. Order follows the server array.
            LiveShopItemPriceInfo.LastList = new List<LiveShopItemPriceInfo>();

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                LiveShopItemPriceInfo priceinfo = new LiveShopItemPriceInfo();

                priceinfo.ItemID     = jitem[ "id" ].safeStr;
                priceinfo.GoldPrice  = jitem[ "gold" ].safeInt;
                priceinfo.CashPrice  = jitem[ "cash" ].safeInt;
                priceinfo.EventName  = jitem[ "event" ].safeStr;
                priceinfo.ShopOrder  = jitem[ "order" ].safeInt;
                priceinfo.Count      = jitem[ "count" ].safeInt;

                LiveShopItemPriceInfo.LastList.Add( priceinfo );
            }
        }

        // 패키지 가격 동기
        jarr = jres[ "shop_package_price_list" ];
        if ( jarr.type == JSONObject.Type.ARRAY )
        {
            LiveShopPackagePriceInfo.LastList = new List<LiveShopPackagePriceInfo>();

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                LiveShopPackagePriceInfo pack = new LiveShopPackagePriceInfo();

                pack.PackageID   = jitem[ "id" ].safeStr;
                pack.CashPrice   = jitem[ "cash" ].safeInt;
                pack.CashPrice1  = jitem[ "cash1" ].safeInt;
                pack.CashPrice2  = jitem[ "cash2" ].safeInt;
                pack.EventName   = jitem[ "name" ].safeStr;
                pack.ShopOrder   = jitem[ "order" ].safeInt;

                LiveShopPackagePriceInfo.LastList.Add( pack );
            }
        }


        {
            // Assigned on every successful parse with no existence check, unlike the one-dollar
            // flag below, which is set only when its key is present.
            GachaInfo.m_bAssuerOfGrade = jres[ "event_gacha_3star" ].safeBool;
        }

        // 가챠 가격 동기
        jarr = jres[ "event_gacha_price_list" ];
        if ( jarr.type == JSONObject.Type.ARRAY )
        {
            // Gacha prices follow the same rule as the shop lists: the list is rebuilt only when
            // the key holds an array, otherwise the old list stays.
            GachaPriceInfo.LastList = new List<GachaPriceInfo>();

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                GachaPriceInfo pack = new GachaPriceInfo();

                pack.gacha_id   = jitem[ "gacha_id" ].safeStr;
                pack.gold_price = jitem[ "gold_price" ].safeInt;
                pack.cash_price = jitem[ "cash_price" ].safeInt;
                pack.cash10_price = jitem[ "cash10_price" ].safeInt;
                pack.text = jitem[ "text" ].safeStr;

                GachaPriceInfo.LastList.Add( pack );
            }
        }
        
        // Guarded by IsExists, so a response without this key leaves the previous value of the
        // flag untouched.
        if(jres.IsExists("one_dollar_inapp"))
        {
            UserInfo.IsGoogleOneDallorEvent = jres["one_dollar_inapp"].safeBool;
        }

        // 인앱상점 목록 동기
        jarr = jres[ "cashshop_list_v2" ];
        if ( jarr.type == JSONObject.Type.ARRAY )
        {
            // In-app shop entries carry base and two bonus amounts for both gold and cash, plus
            // display price strings for three locales. The list is rebuilt only from an array.
            InappShopInfo.LastList = new List<InappShopInfo>();

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                InappShopInfo priceinfo = new InappShopInfo();

                priceinfo.ItemID     = jitem[ "id" ].safeStr;
                priceinfo.Order      = jitem[ "order" ].safeInt;
                priceinfo.GoldBase   = jitem[ "gold_base" ].safeInt;
                priceinfo.GoldBonus1 = jitem[ "gold_bonus1" ].safeInt;
                priceinfo.GoldBonus2 = jitem[ "gold_bonus2" ].safeInt;
                priceinfo.CashBase   = jitem[ "cash_base" ].safeInt;
                priceinfo.CashBonus1 = jitem[ "cash_bonus1" ].safeInt;
                priceinfo.CashBonus2 = jitem[ "cash_bonus2" ].safeInt;
                priceinfo.EventName  = jitem[ "event" ].safeStr;
                priceinfo.PriceEN    = jitem[ "price_en" ].safeStr;
                priceinfo.PriceKO    = jitem[ "price_ko" ].safeStr;
                priceinfo.PriceJP    = jitem[ "price_jp" ].safeStr;

                InappShopInfo.LastList.Add( priceinfo );
            }
        }

        // 젬상점 목록 동기
        jarr = jres[ "energyshop_list_v2" ];
        if ( jarr.type == JSONObject.Type.ARRAY )
        {
            // The server fields base, bonus1 and bonus2 map to AddEnergy, BonusEnergy1 and
            // BonusEnergy2. The list is rebuilt only when the key holds an array.
            EnergyShopInfo.LastList = new List<EnergyShopInfo>();

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                EnergyShopInfo priceinfo = new EnergyShopInfo();

                priceinfo.ItemID        = jitem[ "id" ].safeStr;
                priceinfo.Order         = jitem[ "order" ].safeInt;
                priceinfo.CashPrice     = jitem[ "cash" ].safeInt;
                priceinfo.AddEnergy     = jitem[ "base" ].safeInt;
                priceinfo.BonusEnergy1  = jitem[ "bonus1" ].safeInt;
                priceinfo.BonusEnergy2  = jitem[ "bonus2" ].safeInt;
                priceinfo.EventName     = jitem[ "event" ].safeStr;

                EnergyShopInfo.LastList.Add( priceinfo );
            }
        }
        
        {
            // Overwritten from the response on every sync, with no existence check.
            GameData.GachaEventValue = jres[ "event_gacha_label" ].safeInt;
        }

        // 경험치/골드 보너스 이벤트 동기
        jarr = jres[ "map_bonus_event_list" ];
        if ( jarr.type == JSONObject.Type.ARRAY )
        {
            MapBonusEventInfo.LastList = new List<MapBonusEventInfo>();

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                MapBonusEventInfo data = new MapBonusEventInfo();

                data.MapID        = jitem[ "map_id" ].safeStr;
                // Begin and end arrive as integers and are turned into dates by
                // UnityUtil.GetLeftTimeDate. The same conversion is used for the aquarium sales,
                // the banners and the fish times below.
                data.BeginDate    = UnityUtil.GetLeftTimeDate( jitem[ "begin" ].safeInt );
                data.EndDate      = UnityUtil.GetLeftTimeDate( jitem[ "end" ].safeInt );
                data.Name         = jitem[ "name" ].safeStr;
                data.ExpPercent   = jitem[ "exp_percent" ].safeInt;
                data.GoldPercent  = jitem[ "gold_percent" ].safeInt;

                MapBonusEventInfo.LastList.Add( data );
            }
        }

        // 특제 어항 판매 기간 동기
        jarr = jres[ "aqua_event_list" ];
        if ( jarr.type == JSONObject.Type.ARRAY )
        {
            // Special-aquarium sale periods: rebuilt only from an array, each entry with a date
            // window, an aquarium ID and gold and cash prices.
            LiveAquaListInfo.LastList = new List<LiveAquaListInfo>();

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                LiveAquaListInfo data = new LiveAquaListInfo();

                data.Date_begin     = UnityUtil.GetLeftTimeDate( jitem[ "begin" ].safeInt );
                data.Date_end       = UnityUtil.GetLeftTimeDate( jitem[ "end" ].safeInt );
                data.AquaID         = jitem[ "aqua_id" ].safeStr;
                data.EventName      = jitem[ "name" ].safeStr;
                data.GoldPrice      = jitem[ "gold_price" ].safeInt;
                data.CashPrice      = jitem[ "cash_price" ].safeInt;

                LiveAquaListInfo.LastList.Add( data );
            }
        }

        // 메인화면 배너 동기
        {
            jarr = jres[ "event_banner_list" ];
            // Unlike the lists above, the banner list is reset on every sync without a type check,
            // so it holds only entries taken from this response.
            LiveMercuryEventInfo.LastList = new List<LiveMercuryEventInfo>();

            int index = 0;
            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                LiveMercuryEventInfo data = new LiveMercuryEventInfo();

                // Idx is the banner's 0-based position in the response array. For example, the
                // third banner gets Idx 2 whatever its EventID is.
                data.Idx            = index++;
                data.EventID        = jitem[ "no" ].safeInt;
                data.ImageURL       = jitem[ "url" ].safeStr;
                data.Category       = jitem[ "category" ].safeStr;
                data.Date_begin     = UnityUtil.GetLeftTimeDate( jitem[ "left_begin" ].safeInt );
                data.Date_end       = UnityUtil.GetLeftTimeDate( jitem[ "left_end" ].safeInt );

                LiveMercuryEventInfo.LastList.Add( data );
            }
        }


        {   
            // 펄피 튜토리얼 무료 티켓목록에 시트레이 보내주기
            UserInfo.IsUseFreePearlTicket = false;

            jarr = jres[ "list_single_use_event" ];

            foreach ( JSONObject jitem in safeList( jarr ) )
            {
                if (jitem.ToString().Contains("EV_TUT_PEARL_GC"))
                {
                    UserInfo.IsUseFreePearlTicket = true;
                    break;
                }
            }
        }


        // Assigned unconditionally. The pearl sort option below is decoded only when its key
        // exists, otherwise the old option stays.
        UserInfo.GachaPearlType = jres["event_gacha_pearl_table"].safeInt;

        if ( jres.IsExists( "pearl_rent_sort" ) )
            UserInfo.PearlSortOption.DecodeJson( jres[ "pearl_rent_sort" ] );

        // Each cycle item entry is passed to LimitedItemInfo.SetData, and that method does the
        // parsing.
        foreach ( JSONObject jcycle in safeList( jres["cycle_item_list"] ) )
            LimitedItemInfo.SetData( jcycle );

        // Set PackageStoreData
        if ( jres.IsExists( "starter_pack" ) )
        {
            JSONObject jspack = jres[ "starter_pack" ];

            // Visibility and inspection state are overwritten only when the starter_pack key is
            // present. Each in-app package is then built and appended with PackageStoreData.Add.
            PackageStoreData.m_iVisible     = jspack[ "visible" ].safeInt;
            PackageStoreData.m_bInspection  = jspack[ "inspection" ].safeBool;

            foreach ( JSONObject jinapp in safeList( jspack["inapp_list"] ) )
            {
                PackageStoreInfo info   = new PackageStoreInfo();
                info.m_iIndex           = jinapp["index"].safeInt;
                info.m_strPercent       = jinapp["percent"].safeStr;
                info.m_strID            = jinapp["product_id"].safeStr;
                info.m_strPrice_EN      = jinapp["price_en"].safeStr;
                info.m_strPrice_JP      = jinapp["price_jp"].safeStr;
                info.m_strPrice_KO      = jinapp["price_ko"].safeStr;

                foreach ( JSONObject jitem in safeList( jinapp["item_list"] ) )
                {
                    DailyStoreItemInfo item = new DailyStoreItemInfo();
                    item.m_iNumber          = jitem["count"].safeInt;
                    item.m_strIconName      = jitem["icon"].safeStr;
                    item.m_strItemID        = jitem["id"].safeStr;
                    item.m_iPos             = jitem["pos"].safeInt;
                    item.m_eType            = DAILYSTORE_ITEMTYPE.NONE;

                    // The first seven characters of the literal are "Ie_9999", so any ID
                    // containing that prefix counts as cash, for example "Ie_9999_02" as well as
                    // "Ie_9999_01". The other types need an exact ID match, and unknown IDs stay
                    // NONE.
                    if ( item.m_strItemID.Contains( "Ie_9999_01".Substring( 0, 7 ) ) )
                    {
                        item.m_eType = DAILYSTORE_ITEMTYPE.CASH;
                        // The package's cash amount is taken from the cash item's count. This
                        // happens before the position check below, so it is set even for a cash
                        // item that is not listed.
                        info.m_iCash = item.m_iNumber;
                    }
                    else if ( item.m_strItemID == "Ie_9998_01" )  item.m_eType = DAILYSTORE_ITEMTYPE.GOLD;
                    else if ( item.m_strItemID == "Ie_9996_01" )  item.m_eType = DAILYSTORE_ITEMTYPE.ENERGE;
                    else if ( item.m_strItemID == "Ie_0003_01" )  item.m_eType = DAILYSTORE_ITEMTYPE.GOLDKEY;
                    else if ( item.m_strItemID == "Ie_0002_01" )  item.m_eType = DAILYSTORE_ITEMTYPE.SILVERKEY;

                    // Items with a negative position are kept out of the package's display list.
                    // An item with pos -1, for example, is parsed but not added.
                    if ( item.m_iPos >= 0 )
                        info.m_listItemInfo.Add( item );
                }

                PackageStoreData.Add( info );
            }
        }

        // Parse aquarium_list
        UserInfo.Data.m_listAquarium.Clear();
        // The user's aquarium list is cleared and rebuilt from the response. An entry whose ID and
        // upgrade level GameData cannot resolve is skipped, and logged only when D.L is set.
        foreach ( JSONObject jitem in safeList( jres["aquarium_list"] ) )
        {
            FishingAquarium aq = new FishingAquarium();
            aq.m_strAquariumID = jitem["aqua_id"].safeStr;
            aq.m_nAquariumUpgrade = jitem["aqua_upgrade"].safeInt;

            if ( GameData.GetAquariumByIdAndUpgrade( aq ) == null )
            {
                if ( D.L )
                    Debug.LogError( "add aqua fail, " + aq.m_strAquariumID + ", " + aq.m_nAquariumUpgrade );
                continue;
            }

            UserInfo.Data.m_listAquarium.Add( aq );
        }

        UserInfo.Data.m_listAquariumGuild.Clear();
        // Guild aquariums go through the same clear, resolve and skip rule, into their own list.
        foreach ( JSONObject jitem in safeList( jres[ "aquarium_guild_list" ] ) )
        {
            FishingAquarium aq = new FishingAquarium();
            aq.m_strAquariumID = jitem[ "aqua_id" ].safeStr;
            aq.m_nAquariumUpgrade = jitem[ "aqua_upgrade" ].safeInt;

            if ( GameData.GetAquariumByIdAndUpgrade( aq ) == null )
            {
                if ( D.L )
                    Debug.LogError( "add guild aqua fail, " + aq.m_strAquariumID + ", " + aq.m_nAquariumUpgrade );
                continue;
            }

            UserInfo.Data.m_listAquariumGuild.Add( aq );
        }

        // Parse aquafish_list
        foreach ( JSONObject jitem in safeList( jres["aquafish_list"] ) )
        {
            FishingAquaFish af = new FishingAquaFish();
            af.m_nAquaFishUID     = jitem[ "aquafish_uid" ].safeLong;
            af.m_strAquariumID    = jitem[ "aqua_id" ].safeStr;
            af.m_strFishID        = jitem[ "fish_id" ].safeStr;
            af.m_fFishLength      = jitem[ "fish_len" ].safeFloat;
            af.m_strMapID         = jitem[ "map_id" ].safeStr;
            af.m_iFishGold        = jitem[ "fish_gold" ].safeInt;
            // Both fish times are converted from integers to dates and stored as 14-digit
            // yyyyMMddHHmmss strings, not as DateTime values.
            af.m_strDate          = UnityUtil.GetLeftTimeDate( jitem[ "fish_aqua_time" ].safeInt ).ToString("yyyyMMddHHmmss");
            af.m_strFishMoveDate  = UnityUtil.GetLeftTimeDate( jitem[ "fish_move_time" ].safeInt ).ToString("yyyyMMddHHmmss");
            af.m_iTotalGrowTime   = jitem[ "total_grow_time" ].safeInt;
            af.m_iTotalGrowGold   = jitem[ "total_grow_gold" ].safeInt;
            af.m_bStampBoss       = jitem[ "stamp_boss" ].safeBool;
            af.m_bStampSpecial    = jitem[ "stamp_special" ].safeBool;
            af.m_bStampBigFish    = jitem[ "stamp_bigfish" ].safeBool;
            af.m_bStampNewRecord  = jitem[ "stamp_newrecord" ].safeBool;
            af.m_bStampNewFish    = jitem[ "stamp_newfish" ].safeBool;
            af.m_bBoosterGold     = jitem[ "booster_gold" ].safeBool;
            af.m_iFishGrade       = jitem[ "fish_grade" ].safeInt;

            bool found = false;
            // A fish goes to the first aquarium whose ID matches. If none matches, it is logged
            // when D.L is set and then dropped.
            foreach ( FishingAquarium aqua in UserInfo.Data.m_listAquarium )
            {
                if ( aqua.m_strAquariumID != af.m_strAquariumID )
                    continue;

                aqua.m_listAquaFish.Add( af );
                found = true;
                break;
            }
            if ( !found )
            {
                if ( D.L )
                    Debug.LogError( "add aquafish: ok, uid=" + af.m_nAquaFishUID + ", aqua=" + af.m_strAquariumID + ", fish=" + af.m_strFishID );
            }
        }

        // Guild fish are matched only against guild aquariums, so a fish whose ID appears only in
        // the personal list is not attached.
        foreach ( JSONObject item in jres[ "aquafish_guild_list" ].list )
        {
            FishingAquaFish af = new FishingAquaFish();
            af.m_nAquaFishUID = item[ "aquafish_uid" ].safeLong;
            af.m_strAquariumID = item[ "aqua_id" ].safeStr;
            af.m_strFishID = item[ "fish_id" ].safeStr;
            af.m_fFishLength = item[ "fish_len" ].safeFloat;
            af.m_strMapID = item[ "map_id" ].safeStr;
            af.m_iFishGold = item[ "fish_gold" ].safeInt;
            af.m_strDate = UnityUtil.GetLeftTimeDate( item[ "fish_aqua_time" ].safeInt ).ToString( "yyyyMMddHHmmss" );
            af.m_strFishMoveDate = UnityUtil.GetLeftTimeDate( item[ "fish_move_time" ].safeInt ).ToString( "yyyyMMddHHmmss" );
            af.m_iTotalGrowTime = item[ "total_grow_time" ].safeInt;
            af.m_iTotalGrowGold = item[ "total_grow_gold" ].safeInt;
            af.m_bStampBoss = item[ "stamp_boss" ].safeBool;
            af.m_bStampSpecial = item[ "stamp_special" ].safeBool;
            af.m_bStampBigFish = item[ "stamp_bigfish" ].safeBool;
            af.m_bStampNewRecord = item[ "stamp_newrecord" ].safeBool;
            af.m_bStampNewFish = item[ "stamp_newfish" ].safeBool;
            af.m_bBoosterGold = item[ "booster_gold" ].safeBool;
            af.m_iFishGrade = item[ "fish_grade" ].safeInt;

            bool found = false;
            foreach ( FishingAquarium aqua in UserInfo.Data.m_listAquariumGuild )
            {
                if ( aqua.m_strAquariumID != af.m_strAquariumID )
                    continue;

                aqua.m_listAquaFish.Add( af );
                found = true;
                break;
            }

            if ( !found )
            {
                if ( D.L )
                    Debug.LogError( "(guild) add aquafish: ng, not found, uid=" + af.m_nAquaFishUID + ", aqua=" + af.m_strAquariumID + ", fish=" + af.m_strFishID );
            }
        }

        // Everything in this block runs only when the response is not a return failure. That
        // covers clearing the last fighting log, the level-up reward flag, quest state, USD prices
        // and social shortcuts.
        if ( !res.IsReturnFail )
        {
            TargetFishInfo.ClearLastFightingLog();
            UserInfo.CompleteLevelUpReward = jres[ "use_levelup_reward" ].safeBool;

            if ( jres.IsExists( "questcomplete" ) )
            {
                JSONObject jqc = jres[ "questcomplete" ]; // an object

                // The three daily completion times are stored as date strings. They are parsed
                // back below to compare with UserInfo.LastDailyQuestDate.
                UserInfo.Data.m_QuestComplete.m_strDailyDate1 = UnityUtil.GetLeftTimeDateStr( jqc[ "daily_1" ].safeInt );
                UserInfo.Data.m_QuestComplete.m_strDailyDate2 = UnityUtil.GetLeftTimeDateStr( jqc[ "daily_2" ].safeInt );
                UserInfo.Data.m_QuestComplete.m_strDailyDate3 = UnityUtil.GetLeftTimeDateStr( jqc[ "daily_3" ].safeInt );

                // Only the first three daily quest params are checked, one date each, and entries
                // from index 3 on are left unchanged. A param is set to "c" but never cleared
                // here.
                for ( int i = 0; i < UserInfo.Data.m_listQuestDailyParam.Count; ++i )
                {
                    FishingQuestParam quest = UserInfo.Data.m_listQuestDailyParam[ i ];

                    if ( i == 0 )
                    {
                        var    strdate = UserInfo.Data.m_QuestComplete.m_strDailyDate1;
                        var    date    = UnityUtil.SafeDateParse( strdate );
                        var    span    = date.Subtract( UserInfo.LastDailyQuestDate );
                        double days    = span.TotalDays;
                        // Marks the quest complete when its completion date is less than one full
                        // day before LastDailyQuestDate, or later. For example, 12 hours earlier
                        // gives -0.5, which is greater than -1, so it counts; 30 hours earlier
                        // gives -1.25, which does not.
                        if ( days > -1 )
                        {
                            quest.m_strParam = "c";
                        }
                    }
                    else if ( i == 1 )
                    {
                        var    strdate = UserInfo.Data.m_QuestComplete.m_strDailyDate2;
                        var    date    = UnityUtil.SafeDateParse( strdate );
                        var    span    = date.Subtract( UserInfo.LastDailyQuestDate );
                        double days    = span.TotalDays;
                        if ( days > -1 )
                        {
                            quest.m_strParam = "c";
                        }
                    }
                    else if ( i == 2 )
                    {
                        var strdate    = UserInfo.Data.m_QuestComplete.m_strDailyDate3;
                        var date       = UnityUtil.SafeDateParse( strdate );
                        var span       = date.Subtract( UserInfo.LastDailyQuestDate );
                        double days    = span.TotalDays;
                        if ( days > -1 )
                        {
                            quest.m_strParam = "c";
                        }
                    }
                }

                // 인앱 USD 가격 정보 업데이트
                PluginManager.m_InappProductPriceInfoLists.Clear();
                // The USD price list is cleared only inside the questcomplete block. Without that
                // key the previous price list stays, and with it but without usd_price_list the
                // list ends up empty.
                if ( jres.IsExists( "usd_price_list" ) == true )
                {
                    foreach ( JSONObject priceinfo in jres[ "usd_price_list" ].list )
                    {
                        InappProductPriceInfo productpriceinfo = new InappProductPriceInfo();
                        productpriceinfo.m_strProductID = priceinfo[ "pid" ].safeStr;
                        productpriceinfo.m_dUSD_Price   = priceinfo[ "usd" ].safeDouble;
                        PluginManager.m_InappProductPriceInfoLists.Add( productpriceinfo );
                    }
                }

                foreach ( MapData map in GameData.ListMap )
                {
                    string map_id = map.m_strID;

                    // Maps missing from the questcomplete object keep their quest params
                    // untouched. Each listed map value is taken as the ID of the last completed
                    // quest in that map.
                    if ( !jqc.IsExists( map_id ) )
                        continue;

                    List<QuestData> map_quest_list = GameData.GetMapQuestList( map_id );

                    // map_quest_list (all quest in map) is null => it's error
                    if ( map_quest_list == null )
                    {
                        if ( D.L )
                            Debug.LogError( "SyncLiveQuest: map_id=" + map_id + ", list is null" );
                        continue;
                    }

                    string recv_map_quest_id = jqc[ map_id ].safeStr;
                    bool   proc_not_yet      = false;

                    // 맵 완료가 없으면 모두 미완료 처리
                    if ( recv_map_quest_id == string.Empty )
                        proc_not_yet = true;

                    // Walks the map's quests in GameData order. Quests up to and including the
                    // received ID become "c", and after that match later quests lose "c". For
                    // example, with Q1, Q2, Q3 and "Q2" received, Q1 and Q2 are "c" and Q3 is
                    // cleared. If the ID is not in the list, all become "c"; if it is empty, all
                    // are cleared.
                    foreach ( QuestData quest_data in map_quest_list )
                    {
                        string search_quest_id = quest_data.m_strID;

                        FishingQuestParam found_quest_param = null;
                        foreach ( FishingQuestParam quest_param in UserInfo.Data.m_listQuestParam )
                        {
                            if ( quest_param.m_strQuestID != search_quest_id )
                                continue;

                            found_quest_param = quest_param;
                            break;
                        }
                        // Quests with no existing param get a new entry with an empty param, added
                        // to m_listQuestParam before their state is set.
                        if ( found_quest_param == null )
                        {
                            found_quest_param = new FishingQuestParam();
                            found_quest_param.m_strQuestID = search_quest_id;
                            found_quest_param.m_strParam = string.Empty;
                            UserInfo.Data.m_listQuestParam.Add( found_quest_param );
                        }

                        if ( proc_not_yet )
                        {
                            if ( found_quest_param.m_strParam == "c" )
                                found_quest_param.m_strParam = string.Empty;
                        }
                        else
                        {
                            found_quest_param.m_strParam = "c";
                        }

                        if ( recv_map_quest_id == search_quest_id )
                        {
                            proc_not_yet = true;
                            continue;
                        }
                    }
                }

                // 퀘스트 완료 정보
                QuestInfo.Instance.Load();
            }


            // The whole response body is passed to the parser, not only the shortcut list value.
            if ( jres.IsExists( "social_network_shoutcut_list" ) == true )
                UserInfo.SocialNetworkShortcutData.Parse( jres );
        }

        // The caller's callback is wrapped in a lambda and handed to ProcResponseAfter instead of
        // being called here. Whether and when func runs on this path depends on that coroutine.
        yield return StartCoroutine( this.ProcResponseAfter(res, jres, () =>
        {
            func( res );
        }));
    }

    /// <summary>
    /// Public entry point. It only starts the coroutine and returns at once, and results reach the
    /// caller later through func.
    /// </summary>
    public void SendRequest( FishingReqSyncDevice req, FishingReqSyncDevice.ResFunc func )
    {
        StartCoroutine( this.SendAfter( req, func ) );
    }
}
