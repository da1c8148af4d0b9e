namespace Solvovia {
    // one round's winner, as the road byte's hundreds, in the bet areas' order (RoadPanel says eDraw where RoadRecord says eTie)
    public enum eResultType {
        /// <summary>
        /// The sprite names are built from these numbers.
        /// </summary>
        eBanker = 0,
        ePlayer = 1,
        eTie = 2,
        /// <summary>
        /// eDraw is an alias of eTie with the same value, so a switch cannot list both.
        /// </summary>
        eDraw = eTie,
    }

    // the pairs of one round, as the road byte's tens
    public enum ePairType {
        eNone = 0,
        eBankerPair = 1,
        ePlayerPair = 2,
        eBoth = 3,
        ePlayerAndBanker = eBoth,
    }

    // a derived road's mark: none, red (regular), blue (broken)
    public enum eSmallRoadMark {
        eNone = 0,
        eRed = 1,
        eBlue = 2,
    }

    // a cell of a road
    public class Pos {
        /// <summary>
        /// RoadRecord uses column -1 to mean empty.
        /// </summary>
        public int column;
        public int row;
    }

    // one round of the bead road
    public class BendRoadMark {
        public eResultType ResultType;
        public ePairType PairType;
        public int WinPoint;

        public BendRoadMark(eResultType resultType, ePairType pairType, int winPoint) {
            ResultType = resultType;
            PairType = pairType;
            WinPoint = winPoint;
        }
    }

    // one mark of the big road, with the ties that followed it
    public class BigRoadMark {
        public eResultType ResultType;
        public ePairType PairType;
        public int WinPoint;
        public int TieTime;

        public BigRoadMark(eResultType resultType, ePairType pairType, int winPoint) {
            ResultType = resultType;
            PairType = pairType;
            WinPoint = winPoint;
            // A mark made from a tie already counts one tie. This is the opening-tie case.
            TieTime = resultType == eResultType.eTie ? 1 : 0;
        }
    }
}
