using System.Collections.Generic;

namespace Game06
{
    // the award's cards: which of the 7 cards make the normal award, their frames blink
    public partial class Game06CheckCard
    {
        // field of the 22-field result that Card1..7 show (as Game06Center.ServerConfirmed deals them)
        static readonly int[] CARD_FIELD = { 1, 3, 5, 6, 7, 2, 4 };

        // AwardType: 1 royal flush, 2 five of a kind, 3 straight flush, 4 four of a kind, 5 full house,
        // 6 flush, 7 straight, 8 three of a kind, 9 two pair; card code = point * 10 + suit, point 0 = joker
        public void ChooceCardOpenFrame(int AwardType, string[] MissionCode)
        {
            // Clears the lists and counters left from the previous award, so positions do not pile
            // up across calls.
            Reset();
            // CARD_FIELD reaches field 7, so fewer than 8 fields would index past the end; no
            // frame opens then.
            if (MissionCode == null || MissionCode.Length < 8)
                return;
            for (Pos = 1; Pos <= 7; Pos++)
            {
                // Pos runs 1..7, so every list below holds 1-based card positions. int.Parse
                // throws on a field that is not a number.
                Value = int.Parse(MissionCode[CARD_FIELD[Pos - 1]]);
                CardList.Add(Value);
                // Codes 0..9 have point 0 and count as jokers.
                if (Value / 10 == 0)
                    JokSave.Add(Pos);
                else
                    CardSave.Add(Pos);
            }
            JokerCount = JokSave.Count;

            if (AwardType == 1 || AwardType == 3 || AwardType == 6)
            {
                // the suit that holds most cards
                int[] suitCount = new int[10];
                CardValue = 0;
                foreach (int p in CardSave)
                {
                    // Jokers are not counted here. Strict > keeps the suit reached first when
                    // counts tie.
                    if (++suitCount[CardList[p - 1] % 10] > suitCount[CardValue])
                        CardValue = CardList[p - 1] % 10;
                }
                List<int> suited = CardSave.FindAll(p => CardList[p - 1] % 10 == CardValue);
                if (AwardType == 6)
                {
                    // Highest points come first, and only 5 - JokerCount cards are kept because
                    // jokers fill the rest. With 2 jokers, the 3 highest suited cards are framed.
                    suited.Sort((a, b) => (CardList[b - 1] / 10).CompareTo(CardList[a - 1] / 10));
                    ResultList.AddRange(suited.GetRange(0, System.Math.Min(suited.Count, 5 - JokerCount)));
                }
                else
                    ChooceStraight(suited);
            }
            else if (AwardType == 7)
                ChooceStraight(CardSave);
            else
                ChooceKinds(AwardType == 2 ? 5 : AwardType == 4 ? 4 : AwardType == 9 ? 2 : 3, AwardType == 5 || AwardType == 9);
            // Jokers go last and are framed whatever the award.
            ResultList.AddRange(JokSave);
            // A copy is passed, so the next Reset clearing ResultList leaves the list given to
            // FrameOpen untouched.
            CardFrame.FrameOpen(new List<int>(ResultList));
        }

        // five points in a row (jokers fill the gaps, point 1 also follows 13): the highest run that the cards reach
        void ChooceStraight(List<int> Cards)
        {
            // CardPoint is the run's top point. 14 stands for point 1 above 13, so the first run
            // tried is 10, 11, 12, 13, 1 and the last is 1..5.
            for (CardPoint = 14; CardPoint >= 5; CardPoint--)
            {
                List<int> run = new List<int>();
                for (int point = CardPoint - 4; point <= CardPoint; point++)
                {
                    // (point - 1) % 13 + 1 maps 14 to 1. Find returns 0 when no card matches, and
                    // 0 is never a position.
                    int found = Cards.Find(p => CardList[p - 1] / 10 == (point - 1) % 13 + 1);
                    if (found > 0)
                        run.Add(found);
                }
                // Jokers fill the missing points. The first run reached from the top wins; when
                // none is reached, no straight cards are framed.
                if (run.Count + JokerCount >= 5)
                {
                    ResultList.AddRange(run);
                    return;
                }
            }
        }

        // the biggest group of one point (and the next group for a full house or two pair)
        void ChooceKinds(int Size, bool TwoGroups)
        {
            // One counter per point 0..13. Index 0 stays 0 because CardSave holds no jokers, so it
            // is the baseline a group must beat.
            for (int i = 0; i < 14; i++)
                CardsPoint.Add(0);
            foreach (int p in CardSave)
                CardsPoint[CardList[p - 1] / 10]++;
            for (int group = 0; group < (TwoGroups ? 2 : 1); group++)
            {
                CardPoint = 0;
                // Scanning down with strict > picks the higher point among equal counts.
                for (int point = 13; point > 0; point--)
                {
                    if (CardsPoint[point] > CardsPoint[CardPoint])
                        CardPoint = point;
                }
                // No counter beat zero, so there is nothing left to group.
                if (CardPoint == 0)
                    return;
                ResultList.AddRange(CardSave.FindAll(p => CardList[p - 1] / 10 == CardPoint).GetRange(0, System.Math.Min(CardsPoint[CardPoint], Size)));
                // Zeroing this group lets the second pass find the next one, which is capped at 2
                // cards: the pair of a full house or the second pair.
                CardsPoint[CardPoint] = 0;
                Size = 2;
            }
        }
    }
}
