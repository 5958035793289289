/*
 * Builds an ordered list of sort keys for socket pearl items and compares two items one key at a
 * time. ResetPearlSortList rebuilds the shared static list from UserInfo.PearlSortOption.
 * PearlSort walks that list and returns the first non-zero result of the CompareTo extension.
 * Until ResetPearlSortList runs, the list holds only the UID key, so items are ordered by UID
 * ascending.
 */
using System.Collections.Generic;

namespace DataSort
{
    public static class SortUtil
    {
        /// <summary>
        /// Compares UIDs in ascending order and is always added last, so it breaks ties left by
        /// every other key.
        /// </summary>
        private static SortParam<PearlField> s_paramPearlDefault = new SortParam<PearlField>
        {
            Field = PearlField.DEFAULT
        };

        /// <summary>
        /// ResetPearlSortList overwrites IsDESC on this key and on the grade key from the user's
        /// order option. The other keys keep the direction set here.
        /// </summary>
        private static SortParam<PearlField> s_paramPearlType = new SortParam<PearlField>
        {
            Field = PearlField.TYPE,
            IsDESC = true
        };

        private static SortParam<PearlField> s_paramPearlGrade = new SortParam<PearlField>
        {
            Field = PearlField.GRADE,
            IsDESC = true
        };

        private static SortParam<PearlField> s_paramPearlEquip = new SortParam<PearlField>
        {
            Field = PearlField.EQUIP,
            IsDESC = true
        };

        private static SortParam<PearlField> s_paramPearlFavorite = new SortParam<PearlField>
        {
            Field = PearlField.FAVORITE,
            IsDESC = true
        };

        private static SortParam<PearlField> s_paramPearlNew = new SortParam<PearlField>
        {
            Field = PearlField.NEW,
            IsDESC = true
        };
        
        /// <summary>
        /// Ordered keys read by PearlSort, where an earlier entry takes precedence over a later
        /// one.
        /// </summary>
        private static List<SortParam<PearlField>> s_listPearlParam = new List<SortParam<PearlField>>() { s_paramPearlDefault };

        public static int CompareTo(this EquipSocketItemInfo socket, EquipSocketItemInfo other, SortParam<PearlField> param)
        {
            // Nulls are settled before the IsDESC flip, so a null item sorts after any non-null
            // item in either direction.
            if (socket == null && other == null)
                return 0;
            if (socket == null && other != null)
                return 1;
            if (socket != null && other == null)
                return -1;

            int result = 0;
            switch (param.Field)
            {
                case PearlField.DEFAULT:
                    result = socket.m_nSocketItemUID.CompareTo(other.m_nSocketItemUID);
                    break;
                case PearlField.TYPE:
                    result = socket.m_iOrder.CompareTo(other.m_iOrder);
                    break;
                case PearlField.GRADE:
                    result = socket.m_iGrade.CompareTo(other.m_iGrade);
                    break;
                case PearlField.EQUIP:
                    {
                        // A nonzero target UID means the pearl is set in some item.
                        bool socketIsEquip = socket.m_nTargetItemUID != 0;
                        bool otherIsEquip = other.m_nTargetItemUID != 0;

                        // When both pearls are set, only a target that matches the current rod or
                        // reel counts as equipped. A pearl on the active gear therefore ranks
                        // above one on other gear, and when just one pearl is set, set versus
                        // unset decides.
                        if (socketIsEquip && otherIsEquip)
                        {
                            socketIsEquip = socket.m_nTargetItemUID == EquipInfo.currentRodItem.m_nItemUID || socket.m_nTargetItemUID == EquipInfo.currentReelItem.m_nItemUID;
                            otherIsEquip = other.m_nTargetItemUID == EquipInfo.currentRodItem.m_nItemUID || other.m_nTargetItemUID == EquipInfo.currentReelItem.m_nItemUID;
                        }

                        // bool.CompareTo puts false before true, and the descending EQUIP key
                        // reverses this so equipped pearls come first. For example, socket true
                        // and other false gives 1, which is flipped to -1.
                        result = socketIsEquip.CompareTo(otherIsEquip);
                    }
                    break;
                case PearlField.FAVORITE:
                    result = socket.m_bFavorite.CompareTo(other.m_bFavorite);
                    break;
                case PearlField.NEW:
                    result = socket.m_bNew.CompareTo(other.m_bNew);
                    break;
            }

            // Applying the flip once here gives every field the same direction handling.
            if (param.IsDESC == true)
                result = result * -1;

            return result;
        }

        /// <summary>
        /// The signature fits Comparison&lt;EquipSocketItemInfo&gt;, so it can be passed to
        /// List.Sort. Keys are tried in list order and the first non-zero result decides; a result
        /// of 0 means every key tied.
        /// </summary>
        public static int PearlSort(EquipSocketItemInfo info1, EquipSocketItemInfo info2)
        {
            int result = 0;
            foreach (SortParam<PearlField> param in s_listPearlParam)
            {
                result = info1.CompareTo(info2, param);
                if (result != 0)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds the order NEW, then FAVORITE or EQUIP if selected, then grade and type in the
        /// chosen priority, then UID. For example, PEARL_GRADE, ascending and FAVORITE give NEW
        /// desc, FAVORITE desc, GRADE asc, TYPE asc, DEFAULT asc.
        /// </summary>
        public static void ResetPearlSortList()
        {
            s_listPearlParam.Clear();

            s_listPearlParam.Add(s_paramPearlNew);
            if(UserInfo.PearlSortOption.m_eSortType2 == eSORT_TYPE2.FAVORITE)
                s_listPearlParam.Add(s_paramPearlFavorite);
            else if(UserInfo.PearlSortOption.m_eSortType2 == eSORT_TYPE2.EQUIP)
                s_listPearlParam.Add(s_paramPearlEquip);


            // This changes the shared static params, so the direction holds for every later
            // PearlSort call until the next reset.
            if(UserInfo.PearlSortOption.m_eOrderType == eORDER_TYPE.ASCENDING)
            {
                s_paramPearlGrade.IsDESC = false;
                s_paramPearlType.IsDESC = false;
            }
            else
            {
                s_paramPearlGrade.IsDESC = true;
                s_paramPearlType.IsDESC = true;
            }

            if(UserInfo.PearlSortOption.m_eSortType == eSORT_TYPE.PEARL_GRADE)
            {
                s_listPearlParam.Add(s_paramPearlGrade);
                s_listPearlParam.Add(s_paramPearlType);
            }
            else
            {
                s_listPearlParam.Add(s_paramPearlType);
                s_listPearlParam.Add(s_paramPearlGrade);
            }

            s_listPearlParam.Add(s_paramPearlDefault);
        }
    }
}
