using System.Collections.Generic;
using System.Linq;
using Game18;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.G7Scene;

namespace Games.Tests
{
    // G7 Game18 draw poker (jobs J22-J25): Game18Main ("Game18/Game18Main") with its prefabs and sounds, and
    // the machines (CNormalMachina, CChargeMachina, CMessageShower, CInfo) as the scene holds them; the main
    // ticks them once a frame.
    public class Game18Tests
    {
        private readonly GameObject m_Prefabs;

        public Game18Tests()
        {
            Player.Reset();
            m_Prefabs = new GameObject("Prefabs");
            m_Prefabs.SetActive(false);
        }

        private Game18Main Main()
        {
            GameObject game = new GameObject("Game18");
            GameObject go = Child(game, "Game18Main");
            go.AddComponent<UISprite>();
            Game18Main main = go.AddComponent<Game18Main>();
            main.m_Sounds = Sounds(20);
            GameObject card = Child(m_Prefabs, "Card");
            card.AddComponent<CCardDisplayer>();
            UISprite face = Child(card, "Face").AddComponent<UISprite>();
            face.width = 180;
            main.m_PrefabCard = card;
            GameObject light = Child(m_Prefabs, "CardLight");
            light.AddComponent<UITexture>();
            main.m_prefabCardLight = light;
            GameObject keep = Child(m_Prefabs, "KeepCard");
            keep.AddComponent<UIWidget>();
            Child(keep, "frame").AddComponent<UISprite>();
            main.m_prefabKeepCard = keep;
            main.m_InfoSprite = go.GetComponent<UISprite>();
            main.m_InfoPanel = Child(go, "InfoPanel").AddComponent<UIPanel>();
            return main;
        }

        private static string Face(CCardDisplayer card)
        {
            return card.GetComponentInChildren<UISprite>().spriteName;
        }

        // frames with the main's tick of the machine
        private static void Ticks(CNormalMachina machine, Game18Main main, int max)
        {
            for (int i = 0; i < max && !main.m_bRevealDone; i++)
            {
                Player.Frame(1f / 30f);
                machine.tick();
            }
        }

        [Fact]
        public void J22_FiveCards_DealtFromTheDeck_HoldsKeptOnReveal_PairCardsWin()
        {
            Game18Main main = Main();
            GameObject go = Child(main.transform.parent.gameObject, "NormalMachina");
            CNormalMachina machine = go.AddComponent<CNormalMachina>();
            for (int i = 0; i < 5; i++)
            {
                Child(go, "SelectCard" + i).AddComponent<UIWidget>().gameObject.AddComponent<CSelectCard>();
            }
            machine.initNormalMachina(main.transform.parent.gameObject);

            // the deal: the five cards fly in from the deck and turn over
            main.m_iFinishState = 1;
            machine.slowReveal(1, 5, 9, 14, 30, 4);
            Ticks(machine, main, 300);
            Assert.True(main.m_bRevealDone);
            Assert.Equal(new[] { "01", "05", "09", "14", "30" }, new[] { 0, 1, 2, 3, 4 }.Select(i => Face(machine.getCardDisplayer(i))).ToArray());
            Assert.Equal(-494f + 4 * 208, machine.getCardDisplayer(4).transform.localPosition.x);

            // hold cards 0 and 2 with taps; the unheld ones are turned down
            machine.startSense();
            List<GameObject> keeps = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                keeps.Add(go.transform.Find("SelectCard" + i).GetChild(0).gameObject);
            }
            UICamera.Notify(keeps[0], "OnClick", null);
            UICamera.Notify(keeps[2], "OnClick", null);
            UICamera.Notify(keeps[3], "OnClick", null);
            UICamera.Notify(keeps[3], "OnClick", null);
            Assert.Equal(new List<int> { 1, 0, 1, 0, 0 }, machine.getReserveMap());
            Assert.Equal("00", Face(machine.getCardDisplayer(1)));

            // the reveal: held cards stay, the others turn to the new cards; the pairs (points 3 and 3) win
            main.m_iFinishState = 2;
            main.m_bRevealDone = false;
            machine.slowReveal(1, 6, 9, 10, 20, 3);
            // no more taps once the reveal runs
            UICamera.Notify(keeps[4], "OnClick", null);
            Assert.Equal(0, machine.getReserveMap()[4]);
            Ticks(machine, main, 300);
            Assert.True(main.m_bRevealDone);
            Assert.Equal(new[] { "01", "06", "09", "10", "20" }, new[] { 0, 1, 2, 3, 4 }.Select(i => Face(machine.getCardDisplayer(i))).ToArray());
            Assert.Equal(new List<bool> { false, false, true, true, false }, machine.m_aryWinCard);
            Assert.Equal(180, machine.getCardDisplayer(1).GetComponentInChildren<UISprite>().width);
        }

        [Fact]
        public void J23_DoubleUpRows_ThreeCardsAndSixHistoryCards()
        {
            Game18Main main = Main();
            CChargeMachina charge = Child(main.transform.parent.gameObject, "ChargeMachina").AddComponent<CChargeMachina>();
            charge.initChargeMachina(main.transform.parent.gameObject);
            Assert.Equal("00", Face(charge.getThreeCardsDis(0)));
            charge.setResult(1, 2, 3, 4, 5, 6, 7, 8, 9);
            Assert.Equal(new[] { "01", "02", "03" }, new[] { 0, 1, 2 }.Select(i => Face(charge.getThreeCardsDis(i))).ToArray());
            List<string> history = new List<string>();
            foreach (GameObject card in charge.m_aryHistoryCards)
            {
                history.Add(Face(card.GetComponent<CCardDisplayer>()));
            }
            Assert.Equal(new List<string> { "04", "05", "06", "07", "08", "09" }, history);
            // code 14: point 4, suit 1
            charge.getThreeCardsDis(0).setCardByStandardCode(14);
            Assert.Equal(4, charge.getThreeCardsDis(0).m_iPoint);
            Assert.Equal(1, charge.getThreeCardsDis(0).m_iFlower);
        }
    }
}
