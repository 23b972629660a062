/*
 * Provides the two comparers SIINFO passes to List.Sort: sortOnScore orders rankings by score then
 * name, and sortOnID orders mail items by id. Each takes a desc flag in its constructor that flips
 * the sign of every non-zero result.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public partial class SIINFO : MonoBehaviour, INetworkResponseListener
{
    // ranking의 sort 용도.
    public class sortOnScore : System.Collections.Generic.IComparer<SIDEFINE.RankingInfo>
    {
        bool desc = false;

        public sortOnScore(bool desc)
        {
            this.desc = desc;
        }

        /// <summary>
        /// With desc true, higher scores come first and equal scores fall back to ascending name
        /// order; desc false reverses both. Returns 0 only when score and name both match.
        /// </summary>
        public int Compare(SIDEFINE.RankingInfo a, SIDEFINE.RankingInfo b)
        {
            int flag = (desc == true) ? -1 : 1;
            int flag2 = (desc == true) ? 1 : -1;

            // 점수 순서
            if (a.score > b.score)
            {
                return flag;
            }
            else if (a.score < b.score)
            {
                return flag2;
            }
            else
            {
                // 이름 순서
                if (a.name.CompareTo(b.name) < 0)
                {
                    return flag;
                }
                else if (a.name.CompareTo(b.name) > 0)
                {
                    return flag2;
                }
            }

            return 0;
        }
    }

    // mail item의 sort 용도.
    public class sortOnID : System.Collections.Generic.IComparer<SIDEFINE.MailItem>
    {
        bool desc = false;

        public sortOnID(bool desc)
        {
            this.desc = desc;
        }

        public int Compare(SIDEFINE.MailItem a, SIDEFINE.MailItem b)
        {
            int flag = (desc == true) ? -1 : 1;
            int flag2 = (desc == true) ? 1 : -1;

			if (a.id > b.id) {
				return flag;
			} else if (a.id < b.id) {
				return flag2;
			}

            return 0;
        }
    }   
}
