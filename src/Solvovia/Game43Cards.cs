/*
 * Models a card being peeked in stages. createCard turns a result index into a point, a flower and
 * an optional flip direction, and getMaxStage fixes how many stages the card has. As the stage
 * rises, getMayPoints narrows the values the card could still be; callers refresh these through
 * setMayPoint. cardData also records whether the card is shown, with which open type, and whether
 * it was rotated.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Solvovia
{
  
    public class AnimPeepCardData : MonoBehaviour
    {

        /// <summary>
        /// Mutable peek state for one card. stage starts at 0, and show, openType and rotate stay
        /// unset until the caller changes them.
        /// </summary>
        public class cardData
        {
            public int id;
            public int point;
            public int flower;
            public int flipFlag;
			public int stage;
			public int maxStage;
			public bool show;
            public int openType;
            public bool rotate;
            public enumSideType sideType;
            public List<int> mayPoints = new List<int>();
            public cardData(int id, int point, int flower, int flipFlag, int maxStage, enumSideType sideType)
            {
                this.id = id;
                this.point = point;
                this.flower = flower;
                this.flipFlag = flipFlag;
                this.maxStage = maxStage;
                this.sideType = sideType;
            }
            /// <summary>
            /// Clamps to maxStage, so asking a three-stage card for stage 4 leaves it at 3.
            /// </summary>
            public void setAndCheckStage(int stage)
            {
                this.stage=stage;
                if (stage>= maxStage)
                    this.stage= maxStage;
            }

            /// <summary>
            /// Only a card at stage 3 of 4 moves to stage 4; any other card just gets the rotate
            /// mark.
            /// </summary>
            public void setRotate()
            {
                rotate = true;
                if (this.stage==3 && this.maxStage==4)
                    stage = 4;
            }
            /// <summary>
            /// Only the first call sets openType; later calls are ignored.
            /// </summary>
            public void setShow(int openType)
            {
                if (!show)
                {
                    show = true;
                    this.openType = openType;
                }
            }
            public bool canRotate()
            {
                if (this.stage == 3 && this.maxStage == 4) return true;
                return false;
            }
            public bool isMaxStage()
            {
                return (this.stage==this.maxStage);
            }
            public void setMayPoint()
            {
                this.mayPoints=AnimPeepCardData.getMayPoints(this);
            }
        }
        public enum enumSideType
        {
            eNone = 0,
            eTwo = 2,
            eThree = 3,
            eFour = 4,
            ePublic = 5
        }


        /// <summary>
        /// Points above 10 become ePublic and 1 to 10 fall into the listed groups. Anything else,
        /// such as 0 or a negative point, stays eNone.
        /// </summary>
        public static enumSideType getCardSideType(int point)
        {
            enumSideType sideType = enumSideType.eNone;
            if (point > 10)
                sideType = enumSideType.ePublic;
			if (point == 1 || point == 2 || point == 3) {
				sideType = enumSideType.eNone;
			}
			if (point == 4 || point == 5) {
				sideType = enumSideType.eTwo;
			}
			if (point == 6 || point == 7 || point == 8) {
				sideType = enumSideType.eThree;
			}
            if (point == 9 || point == 10)
				sideType = enumSideType.eFour;
			return sideType;
		}
		/// <summary>
		/// Splits result indexes into four per point: point is (index - 1) / 4 + 1 and flower is
		/// index % 4. Example: index 22 gives point 6 and flower 2. Because 21 to 32 covers points
		/// 6 to 8, that index also gets a flipFlag of 1 or 2 from Random.Range.
		/// </summary>
		public static AnimPeepCardData.cardData createCard(int id, int resultIndex)
        {
            int resultId = resultIndex;
			int point = (resultId - 1) / 4 + 1;
            int flower=resultId % 4;
			int flipFlag = 0;

			enumSideType sideType = getCardSideType(point);
			if (resultId >= 21 && resultId <= 32)
				flipFlag = Random.Range(1, 3);
			int maxStage = getMaxStage(point, flower, flipFlag);
            cardData cd = new cardData(id, point,flower, flipFlag, maxStage, sideType);
            return cd;
        }
        // 牌最大阶段
        public static int getMaxStage(int point, int flower,int flag)
        {
            // Stage count: 2 for point 1 and points above 10, and 3 for 2 to 5 and 9 to 10. Points
            // 6 to 8 get 4, except 3 when the flower is nonzero and flipFlag is 0, or point 6 has
            // flag 1, or point 8 has flag 2. Example: point 7, flower 3, flag 1 gives 4. Any other
            // point gives 0.
            int maxStage = 0;
            if (point > 10) maxStage = 2;
            else if (point == 1) maxStage = 2;
            else if (point == 2 || point == 3) maxStage = 3;
            else if (point == 4 || point == 5) maxStage = 3;
            else if (point == 6 || point == 7 || point == 8)
            {
                if (flower == 0) maxStage = 4;
                else
                {
                    if (flag == 1)
                    {
                        if (point == 6) maxStage = 3;
                        else maxStage = 4;
                    }
                    else if (flag == 2)
                    {
                        if (point == 8) maxStage = 3;
                        else maxStage = 4;
                    }
                    else maxStage = 3;
                }
            }
            else if (point == 9 || point == 10) maxStage = 3;
            return maxStage;
        }

        /// <summary>
        /// Returns the values the card could be at its current stage, narrowing as the stage rises.
        /// Stage 1 splits into above 10, 1 to 3, and 4 to 10. Stage 2 gives pairs or triples, and
        /// stage 3 pins most points. Stage 4 applies only to 6 to 8, and any other stage gives an
        /// empty list.
        /// </summary>
        public static List<int> getMayPoints(cardData cardData)
        {
            int point = cardData.point;
            int flower = cardData.flower;
            int flipFlag = cardData.flipFlag;
            int currentStage = cardData.stage;
			List<int> mayPoints = new List<int>();
            if (currentStage == 1)
            {
                if (point > 10)
                {
                    mayPoints.Add(11);
                    mayPoints.Add(12);
                    mayPoints.Add(13);
                }
                else if (point == 1 || point == 2 || point == 3)
                {
                    mayPoints.Add(1);
                    mayPoints.Add(2);
                    mayPoints.Add(3);
                }
                else
                {
                    mayPoints.Add(4);
                    mayPoints.Add(5);
                    mayPoints.Add(6);
                    mayPoints.Add(7);
                    mayPoints.Add(8);
                    mayPoints.Add(9);
                    mayPoints.Add(10);
                }
            }
            if (currentStage == 2)
            {
                if (point > 10)
                {
                    mayPoints.Add(point);
                }
                else if (point == 1) mayPoints.Add(1);
                else if (point == 2 || point == 3)
                {
                    mayPoints.Add(2);
                    mayPoints.Add(3);
                }
                else if (point == 4 || point == 5)
                {
                    mayPoints.Add(4);
                    mayPoints.Add(5);
                }
                else if (point == 6 || point == 7 || point == 8)
                {
                    mayPoints.Add(6);
                    mayPoints.Add(7);
                    mayPoints.Add(8);
                }
                else if (point == 9 || point == 10)
                {
                    mayPoints.Add(9);
                    mayPoints.Add(10);
                }
            }
            if (currentStage == 3)
            {
                if (point > 10)
                {
                    mayPoints.Add(point);
                }
                else if (point == 1) mayPoints.Add(1);
                else if (point == 2) mayPoints.Add(2);
                else if (point == 3) mayPoints.Add(3);
                else if (point == 4) mayPoints.Add(4);
                else if (point == 5) mayPoints.Add(5);
                else if (point == 6 || point == 7 || point == 8)
                {
					// For 6 to 8 at stage 3, flower and flipFlag choose the remaining pair.
					// Example: point 7, flower 1, flipFlag 1 leaves 7 and 8, and stage 4 then
					// gives just 7.
					if ( flipFlag == 1) {
						if (flower == 0) {
							if (point == 6) {
								mayPoints.Add (6);
								mayPoints.Add (7);
							} else {
								mayPoints.Add (7);
								mayPoints.Add (8);
							}
						} else {
							if (point == 6)
								mayPoints.Add (6);
							else {
								mayPoints.Add (7);
								mayPoints.Add (8);
							}
						}

					} else if(flipFlag == 2) {
						if (flower == 0) {
							if (point == 8) {
								mayPoints.Add (7);
								mayPoints.Add (8);
							} else {
								mayPoints.Add (6);
								mayPoints.Add (7);
							}
						} else {
							if (point == 8)
								mayPoints.Add (8);
							else {
								mayPoints.Add (6);
								mayPoints.Add (7);
							}
						}
					} else {
						mayPoints.Add (6);
						mayPoints.Add (7);
						mayPoints.Add (8);
					}
                }
                else if (point == 9) mayPoints.Add(9);
                else if (point == 10) mayPoints.Add(10);
            }
            if (currentStage == 4)
            {
                if (point == 6 || point == 7 || point == 8)
                {
					// Point 6 with flipFlag 1, or point 8 with flipFlag 2, and a nonzero flower
					// yields an empty list here. Those cards have maxStage 3, so setAndCheckStage
					// keeps them from stage 4.
					if (flipFlag == 1) {
						if (flower == 0)
							mayPoints.Add (point);
						else {
							if (point != 6)
								mayPoints.Add (point);
						}
					} else if (flipFlag == 2) {
						if (flower == 0)
							mayPoints.Add (point);
						else {
							if (point != 8)
								mayPoints.Add (point);
						}
					}else{
						mayPoints.Add (6);
						mayPoints.Add (7);
						mayPoints.Add (8);
					}
                }
            }
			return mayPoints;
		}

    }
}
