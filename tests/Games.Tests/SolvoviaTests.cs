/*
 * Exercises a baccarat game end to end. Build assembles the whole scene (sound loader, hall with a
 * table prefab, and a table panel with dealer, bet area, controller, result, summary and road
 * panels, bet list and the others' flying chips) and wires it to a GameCenter. AtTable joins the
 * game's service on m_Server and seats the player. Tests push bodies with m_Server.Send, wait on
 * the scene with RunUntil or step frames with Frames, and check both what the UI shows and what
 * the client sends back, through Expect and ReceivedBodies. Some tests reach a state directly,
 * filling hands with Deal or starting FlowControl, instead of sending the full packet sequence.
 */
using System.Collections.Generic;
using Solvovia;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // The Solvovia baccarat: GameCenter with its hall (TablePanel) and table (GamePanel)
    // as the scene holds them, the table packets on service 5043 from the server stand-in.
    public class SolvoviaTests : ServerTests
    {
        /// <summary>
        /// Every body in these tests is sent and expected on this service; AtTable and the hall
        /// test wait until the client has joined it.
        /// </summary>
        private const int Service = 5043;

        /// <summary>
        /// SoundsLoader gets one empty AudioClip per name, in this order; the clips carry nothing
        /// but their names.
        /// </summary>
        private static readonly string[] SoundNames = { "chipBet", "betBt", "results", "results1", "card_a", "card_b", "card_c_1", "card_d", "card_e", "card_f", "backgroung", "collect", "btnOpenInfo", "btnCloseInfo" };

        private static UISprite Spr(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        private static UILabel Lbl(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UILabel>();
        }

        // a stack of bet chips: two columns of four chip sprites and its label
        private static BetChips Stack(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            // Two columns, col0 and col1, each hold sprites c0..c3, plus a label. Tests read the
            // label, which shows the stake as money, e.g. "1000" for two 500 chips.
            BetChips chips = go.AddComponent<BetChips>();
            chips.Chips = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                chips.Chips[i] = Child(go, "col" + i);
                for (int j = 0; j < 4; j++)
                {
                    Spr(chips.Chips[i], "c" + j);
                }
            }
            chips.label = Lbl(go, "label");
            return chips;
        }

        private static CardsInfo Hand(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            CardsInfo hand = go.AddComponent<CardsInfo>();
            // Three slots per hand, the third for a drawn card. Each face starts as "logo", which
            // the hand test reads as a card not yet shown.
            hand.Cards = new Card[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject c = Child(go, "card" + i);
                hand.Cards[i] = c.AddComponent<Card>();
                hand.Cards[i].display = c.AddComponent<UISprite>();
                hand.Cards[i].display.spriteName = "logo";
            }
            return hand;
        }

        private static UISpriteAnimation Anim(GameObject parent, string name, string prefix)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<UISprite>();
            UISpriteAnimation anim = go.AddComponent<UISpriteAnimation>();
            anim.namePrefix = prefix;
            return anim;
        }

        private static T Animator<T>(GameObject parent, string name, string prefix) where T : UISpriteAnimatorExtend
        {
            GameObject go = Child(parent, name);
            T animator = go.AddComponent<T>();
            // A single animation child "a" plays the frames named by prefix. The three event
            // arrays are empty, so no frame event fires unless set afterwards, as Build does for
            // the third-card deals.
            animator.animations = new UISpriteAnimation[] { Anim(go, "a", prefix) };
            animator.eventAnimationIndex = new int[0];
            animator.eventSpriteName = new string[0];
            animator.events = new EventDelegate[0];
            return animator;
        }

        private static PeepCard Peep(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            PeepCard card = go.AddComponent<PeepCard>();
            // The main sprite sits on the card's own object and the public sprite on a child named
            // public.
            card.main = go.AddComponent<UISprite>();
            card.publicCard = Spr(go, "public");
            return card;
        }

        // a road's cell prefab with its sprite
        private static GameObject Unit<T>(GameObject parent) where T : MonoBehaviour
        {
            GameObject go = Child(parent, typeof(T).Name);
            T unit = go.AddComponent<T>();
            UISprite spr = go.AddComponent<UISprite>();
            // Type.GetField without binding flags finds only public fields, so each road unit type
            // needs a public sprResult; otherwise GetField returns null and SetValue throws.
            typeof(T).GetField("sprResult").SetValue(unit, spr);
            return go;
        }

        // the whole game scene: "Game" with GameCenter, the hall, the table panel and its parts
        internal class Baccarat
        {
            public GameCenter center;
            public TablePanel hall;
            public GamePanel panel;
            public GameObject tablePrefab;
            public UIMsgBox box;
            public Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
        }

        /// <summary>
        /// With withMsgBox true it dereferences XMain.instance, so StartXMain must have run. It
        /// assigns a disabled Public.Loading as XMain.instance._loading and parents the message box
        /// under it; the prompts checked in the hall and bet tests come from that box.
        /// </summary>
        internal static Baccarat Build(bool withMsgBox)
        {
            Baccarat b = new Baccarat();
            if (withMsgBox)
            {
                GameObject loading = new GameObject("_loading");
                Public.Loading screen = loading.AddComponent<Public.Loading>();
                screen.enabled = false;
                XMain.instance._loading = screen;
                b.box = MessageBox(loading);
            }

            GameObject game = new GameObject("Game");
            GameObject sounds = Child(game, "Sounds");
            // The sounds object stays inactive until every clip is in AllSounds, so the loader
            // wakes with the full list.
            sounds.SetActive(false);
            Public.SoundsLoader loader = sounds.AddComponent<Public.SoundsLoader>();
            loader.AllSounds = new AudioClip[SoundNames.Length];
            for (int i = 0; i < SoundNames.Length; i++)
            {
                loader.AllSounds[i] = new AudioClip();
                loader.AllSounds[i].name = SoundNames[i];
            }
            sounds.SetActive(true);

            // the hall: the grid of tables and the table prefab
            GameObject hallGo = Child(game, "TablePanel");
            b.hall = hallGo.AddComponent<TablePanel>();
            b.hall.grid = Child(hallGo, "Grid").AddComponent<UIGrid>();
            b.hall.m_txtTitleName = Lbl(hallGo, "Title");
            b.tablePrefab = Child(hallGo, "TablePrefab");
            b.tablePrefab.AddComponent<UISprite>();
            Table table = b.tablePrefab.AddComponent<Table>();
            table.labelNumber = Lbl(b.tablePrefab, "Number");
            table.digitsInOne = Spr(b.tablePrefab, "One");
            table.digitsInTen0 = Spr(b.tablePrefab, "Ten0");
            table.digitsInTen1 = Spr(b.tablePrefab, "Ten1");
            table.m_btnEnter = Button(b.tablePrefab, "Enter");
            // Table allocates m_sprPerson itself; one sprite is made per entry, as many as its
            // length.
            for (int i = 0; i < table.m_sprPerson.Length; i++)
            {
                table.m_sprPerson[i] = Spr(b.tablePrefab, "p" + i);
            }
            // Tables that TableAt finds in the grid carry the same parts as this prefab; the hall
            // test reads their sprite, number label, digit sprites and Enter button.
            b.hall.tablePrefab = b.tablePrefab;

            // the table
            GameObject panelGo = Child(game, "GamePanel");
            GamePanel p = b.panel = panelGo.AddComponent<GamePanel>();
            p.wordFlow = Spr(panelGo, "wordFlow");
            p.wordShuffling = Child(panelGo, "wordShuffling");
            p.wordWaitOthers = Child(panelGo, "wordWaitOthers");
            p.flowHints = new GameObject[] { Child(panelGo, "hint1"), Child(panelGo, "hint2") };
            p.m_txtTableNo = Lbl(panelGo, "TableNo");
            p.m_txtTotalBet = Lbl(panelGo, "TotalBet");
            p.m_txtTotalWin = Lbl(panelGo, "TotalWin");
            p.m_txtMoney = Lbl(panelGo, "Money");

            // dealer and cards (beside the dealer, whose children are its anims' sprites, hidden by hideAllAnims);
            // the third-card rule banner finds "Game/GameControl/word1"
            Spr(Child(game, "GameControl"), "word1");
            GameObject dealerGo = Child(panelGo, "Dealer");
            Dealer dealer = p.dealer = dealerGo.AddComponent<Dealer>();
            dealer.banker = Hand(panelGo, "Banker");
            dealer.player = Hand(panelGo, "Player");
            GameObject info = Child(panelGo, "AddCardInfo");
            dealer.addCardInfo = info.AddComponent<AddCardInfo>();
            dealer.addCardInfo.info = Spr(info, "info");
            GameObject bg = Child(info, "bg");
            bg.AddComponent<UISprite>();
            dealer.addCardInfo.background = bg.AddComponent<TweenHeight>();
            dealer.addCardInfo.alpha = info.AddComponent<TweenAlpha>();
            // Nine animators. Indices 0..5 are plain dealer animations with these prefixes, and 6
            // and 7 flip the third card of the player and of the banker. Index 8 sweeps the cards
            // through Collect, which sets its own dealer_a_ prefix.
            string[] prefixes = { "dealer_a_", "dealer_b_", "dealer_c_", "dealer_d_", "dealer_e_", "dealer_f_", "dealer_g_", "dealer_h_", "dealer_a_" };
            dealer.animators = new UISpriteAnimatorExtend[prefixes.Length];
            GameObject anims = Child(panelGo, "DealerAnims");
            for (int i = 0; i < prefixes.Length; i++)
            {
                dealer.animators[i] = i < 6 ? Animator<UISpriteAnimatorExtend>(anims, "anim" + i, prefixes[i])
                    : i < 8 ? FlipThird(anims, i == 6 ? dealer.player : dealer.banker, i == 6) : Collect(anims);
            }
            // the third-card deals end (their last sprite) in GamePanel's frame event
            for (int i = 4; i < 6; i++)
            {
                // Deal animation 4 fires on sprite dealer_e_18 and animation 5 on dealer_f_26. The
                // EventDelegate names the GamePanel method as a string, so a renamed method no
                // longer gets the call.
                dealer.animators[i].eventAnimationIndex = new int[] { 0 };
                dealer.animators[i].eventSpriteName = new string[] { prefixes[i] + (i == 4 ? "18" : "26") };
                dealer.animators[i].events = new EventDelegate[] { new EventDelegate(p, "DealerEvent_DealThirdCardOver") };
            }
            dealer.m_goInitDealer = Child(dealerGo, "InitDealer");

            // bet area: areas "0".."4", chip buttons, stacks, lights, chip fly pool
            GameObject areaGo = Child(panelGo, "BetArea");
            BetArea area = p.betArea = areaGo.AddComponent<BetArea>();
            area.betAreas = new GameObject[5];
            area.betChipsSelf = new BetChips[5];
            area.betChipsOthers = new BetChips[5];
            area.m_transBetAreas = new Transform[5];
            area.lblBetMoney = new UILabel[5];
            for (int i = 0; i < 5; i++)
            {
                area.betAreas[i] = Child(areaGo, i.ToString());
                area.betAreas[i].AddComponent<BoxCollider>();
                area.m_transBetAreas[i] = area.betAreas[i].transform;
                // Each area sits at its own position (i, 1, 0), one unit below the matching target
                // of the others' chips at (i, 2, 0). The bet bodies below show the indices: 0
                // banker, 1 player, 2 tie.
                area.betAreas[i].transform.position = new Vector3(i, 1, 0);
                area.betChipsSelf[i] = Stack(areaGo, "self" + i);
                area.betChipsOthers[i] = Stack(areaGo, "others" + i);
                area.lblBetMoney[i] = Lbl(Child(areaGo, "money" + i), "label");
                GameObject light = Child(areaGo, "light" + i);
                area.m_BetAreaLights[i] = light.AddComponent<BetAreaLight>();
                area.m_BetAreaLights[i].m_sprBg = light.AddComponent<UISprite>();
            }
            // Chip values are in the names; the bet bodies count stakes in units of 500, the first
            // chip.
            string[] chipNames = { "btnChip500", "btnChip1000", "btnChip5000", "btnChip10000" };
            area.chipButtons = new BoxCollider[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject chip = Child(areaGo, chipNames[i]);
                area.chipButtons[i] = chip.AddComponent<BoxCollider>();
                // m_ChipButtonAnis, like m_BetAreaLights above, is allocated by BetArea; only its
                // entries are filled here.
                ChipButtonAni ani = area.m_ChipButtonAnis[i] = chip.AddComponent<ChipButtonAni>();
                ani.m_goEffect = Child(chip, "effect");
                ani.m_aniEffect = ani.m_goEffect.AddComponent<Animation>();
                ani.m_sprChipInit = chip.AddComponent<UISprite>();
                b.buttons[chipNames[i]] = chip;
            }
            GameObject mag = Child(areaGo, "ChipAnimationMag");
            area.m_ChipAnimationMag = mag.AddComponent<ChipAnimationMag>();
            GameObject flyChip = Child(mag, "flyChip");
            flyChip.AddComponent<UISprite>();
            flyChip.AddComponent<ChipAnimation>();
            area.m_ChipAnimationMag.m_prefabChipAni = flyChip;
            area.m_tpBg = Child(areaGo, "bg").AddComponent<TweenPosition>();
            area.m_tpChipBoard = Child(areaGo, "chipBoard").AddComponent<TweenPosition>();

            // controller: countdown digits and the bet buttons (their clicks go to BetArea.onButtonClick)
            GameObject ctlGo = Child(panelGo, "Controller");
            Controller ctl = p.controller = ctlGo.AddComponent<Controller>();
            ctl.m_goWatch = Child(ctlGo, "Watch");
            ctl.digitsInOne = Spr(ctlGo, "One");
            ctl.digitsInTen0 = Spr(ctlGo, "Ten0");
            ctl.digitsInTen1 = Spr(ctlGo, "Ten1");
            ctl.btnBet = Button(ctlGo, "btnBet");
            ctl.btnBetAgain = Button(ctlGo, "btnAgain");
            ctl.btnBetCancel = Button(ctlGo, "btnCancel");
            ctl.btnBetAuto = Button(ctlGo, "btnAuto");
            ctl.m_sprBtnBetAuto = ctl.btnBetAuto.gameObject.AddComponent<UISprite>();
            // Only Bet, Again and Cancel are routed to BetArea.onButtonClick and keyed in buttons;
            // the auto button is driven by calling Controller.onClickBetAuto directly.
            foreach (UIButton btn in new UIButton[] { ctl.btnBet, ctl.btnBetAgain, ctl.btnBetCancel })
            {
                UIEventListener.Get(btn.gameObject).onClick = area.onButtonClick;
                b.buttons[btn.name] = btn.gameObject;
            }

            GameObject earnGo = Child(panelGo, "EarnPanel");
            p.earnPanel = earnGo.AddComponent<EarnPanel>();
            // Seven earn labels; after one accepted bet the auto test expects label 6 to read "1".
            p.earnPanel.Labels = new UILabel[7];
            for (int i = 0; i < 7; i++)
            {
                p.earnPanel.Labels[i] = Lbl(earnGo, "l" + i);
            }

            // result banner: Upshot finds "Game/UpShotPanel/upshot" and its points
            GameObject upPanel = Child(game, "UpShotPanel");
            GameObject up = Child(upPanel, "upshot");
            up.AddComponent<UISprite>();
            Spr(up, "playerPoint");
            Spr(up, "bankerPoint");
            // Upshot sits on UpShotPanel; its panel, tie, playerWin and bankerWin children are
            // what the result tests check for being active.
            p.upshot = upPanel.AddComponent<Upshot>();
            p.upshot.panel = Child(upPanel, "panel");
            p.upshot.tie = Child(upPanel, "tie");
            p.upshot.playerWin = Child(upPanel, "playerWin");
            p.upshot.bankerWin = Child(upPanel, "bankerWin");

            GameObject sumGo = Child(panelGo, "SumPanel");
            p.sumPanel = sumGo.AddComponent<SumPanel>();
            // The result test reads results[1] and results[5] as own stakes, and crowns[2] as the
            // tie crown.
            p.sumPanel.results = new UILabel[18];
            for (int i = 0; i < 18; i++)
            {
                p.sumPanel.results[i] = Lbl(sumGo, "r" + i);
            }
            p.sumPanel.crowns = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                p.sumPanel.crowns[i] = Child(sumGo, "crown" + i);
            }

            // roads
            GameObject roadGo = Child(panelGo, "RoadPanel");
            // Inactive while every reference is set, then switched on with all its road views in
            // place.
            roadGo.SetActive(false);
            RoadPanel road = p.roadPanel = roadGo.AddComponent<RoadPanel>();
            for (int i = 0; i < 5; i++)
            {
                // In the roads test, the five counts after six rounds read 3, 2, 1, 1, 1.
                road.m_txtCounts[i] = Lbl(roadGo, "count" + i);
            }
            for (int i = 0; i < 6; i++)
            {
                road.m_sprAskRoads[i] = Spr(roadGo, "ask" + i);
            }
            road.remainCardNumber = Lbl(roadGo, "remain");
            road.m_Panel = Child(roadGo, "Panel");
            GameObject units = Child(roadGo, "Units");
            // Each road view gets a unit prefab from Unit, all of them built under one Units
            // object.
            road.m_uiBeadRoad = Child(roadGo, "Bead").AddComponent<UIBeadRoad>();
            road.m_uiBeadRoad.m_BeadRoadUnitPrefeb = Unit<BeadRoadUnit>(units);
            road.m_uiBigRoad = Child(roadGo, "Big").AddComponent<UIBigRoad>();
            road.m_uiBigRoad.m_BigRoadUnitPrefeb = Unit<BigRoadUnit>(units);
            road.m_uiBigEyeRoad = Child(roadGo, "BigEye").AddComponent<UIBigEyeRoad>();
            road.m_uiBigEyeRoad.m_BigEyeRoadUnitPrefeb = Unit<BigEyeRoadUnit>(units);
            road.m_uiSmallRoad = Child(roadGo, "Small").AddComponent<UISmallRoad>();
            road.m_uiSmallRoad.m_SmallRoadUnitPrefeb = Unit<SmallRoadUnit>(units);
            road.m_uiCockroachRoad = Child(roadGo, "Cockroach").AddComponent<UICockroachRoad>();
            road.m_uiCockroachRoad.m_CockroachRoadUnitPrefeb = Unit<CockroachRoadUnit>(units);
            roadGo.SetActive(true);

            p.betPanel = BetList(panelGo);
            p.otherPlayerChipMag = OtherChips(panelGo);

            // the flow, the squeeze and the open-card anims
            GameObject centerGo = Child(game, "GameCenter");
            GameCenter center = b.center = centerGo.AddComponent<GameCenter>();
            // GameCenter ties the loader, hall, table and animations together. The open-card
            // animations work on the first two cards of each hand, while the third-card flips were
            // set up with the dealer.
            center.Sounds = loader;
            center.tablePanel = b.hall;
            center.gamePanel = p;
            center.voices = Child(centerGo, "Voices").AddComponent<Voices>();
            center.flowControl = Child(centerGo, "FlowControl").AddComponent<FlowControl>();
            center.animPeepCard = Animator<AnimPeepCard>(centerGo, "AnimPeepCard", "peep_");
            center.animPeepCard.peepCards = new PeepCard[] { Peep(centerGo, "peep0"), Peep(centerGo, "peep1") };
            center.animPeepCard.rotateCard = Spr(centerGo, "rotate");
            center.animPeepThirdCard = Animator<AnimPeepThirdCard>(centerGo, "AnimPeepThirdCard", "peep3_");
            center.animPeepThirdCard.peepCard = Peep(centerGo, "peep3");
            center.animPeepThirdCard.rotateCard = Spr(centerGo, "rotate3");
            center.animOpenPlayerCard = OpenCard(centerGo, "OpenPlayer", dealer.player, true);
            center.animOpenBankerCard = OpenCard(centerGo, "OpenBanker", dealer.banker, false);
            return b;
        }

        private static UISpriteAnimatorExtend FlipThird(GameObject parent, CardsInfo hand, bool isPlayer)
        {
            AnimFlipThirdCard flip = Animator<AnimFlipThirdCard>(parent, isPlayer ? "FlipThirdPlayer" : "FlipThirdBanker", "dealer_g_");
            // The flip works on the hand's third card and gives it a TweenAlpha of its own.
            flip.card = hand.Cards[2];
            flip.alpha = flip.card.gameObject.AddComponent<TweenAlpha>();
            flip.isPlayer = isPlayer;
            return flip;
        }

        // the sweep of the cards (its tweens left out: none)
        private static UISpriteAnimatorExtend Collect(GameObject parent)
        {
            AnimCollectCards collect = Animator<AnimCollectCards>(parent, "CollectCards", "dealer_a_");
            // Empty arrays, so the sweep has no tweens to drive.
            collect.alpha = new TweenAlpha[0];
            collect.pos = new TweenPosition[0];
            collect.w = new TweenWidth[0];
            collect.h = new TweenHeight[0];
            collect.card = new Card[0];
            collect.s = new UISprite[0];
            return collect;
        }

        private static AnimOpenCard OpenCard(GameObject parent, string name, CardsInfo hand, bool isPlayer)
        {
            AnimOpenCard open = Animator<AnimOpenCard>(parent, name, "open_");
            open.card1 = hand.Cards[0];
            open.card2 = hand.Cards[1];
            open.alpha1 = hand.Cards[0].gameObject.AddComponent<TweenAlpha>();
            open.alpha2 = hand.Cards[1].gameObject.AddComponent<TweenAlpha>();
            open.isPlayer = isPlayer;
            return open;
        }

        // the per-player bet list: the row prefab (a BetInfo with six labels), the grid, the own row
        private static BetPanel BetList(GameObject parent)
        {
            GameObject go = Child(parent, "BetPanel");
            // BetInfo is the row template and Self is the player's own row; the others' bets test
            // counts the rows under grid.
            BetPanel panel = go.AddComponent<BetPanel>();
            panel.betInfo = Row(go, "BetInfo");
            panel.grid = Child(go, "Grid").AddComponent<UIGrid>();
            panel.self = Row(go, "Self").GetComponent<BetInfo>();
            panel.m_Panel = go.AddComponent<UIPanel>();
            panel.m_ScrollView = go.AddComponent<UIScrollView>();
            GameObject bar = Child(go, "Bar");
            panel.m_ScrollBar = bar.AddComponent<UIScrollBar>();
            panel.m_ScrollBar.foregroundWidget = Spr(bar, "Foreground");
            // Both scroll bar widgets get a BoxCollider.
            panel.m_ScrollBar.foregroundWidget.gameObject.AddComponent<BoxCollider>();
            panel.m_ScrollBar.backgroundWidget = Spr(bar, "Background");
            panel.m_ScrollBar.backgroundWidget.gameObject.AddComponent<BoxCollider>();
            return panel;
        }

        private static GameObject Row(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            BetInfo info = go.AddComponent<BetInfo>();
            go.AddComponent<UIDragScrollView>();
            // Six labels. The others' bets test reads a stake on area a from Labels[a + 1], so 2
            // chips on area 0 show in Labels[1].
            info.Labels = new UILabel[6];
            for (int i = 0; i < 6; i++)
            {
                info.Labels[i] = Lbl(go, "l" + i);
            }
            return go;
        }

        // the others' chips: start and target points per area, the flying stack+name prefab
        private static OtherPlayerChipMag OtherChips(GameObject parent)
        {
            GameObject go = Child(parent, "OtherPlayerChipMag");
            OtherPlayerChipMag mag = go.AddComponent<OtherPlayerChipMag>();
            mag.initPos = new Transform[5];
            mag.targetPos = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                mag.initPos[i] = Child(go, "init" + i).transform;
                mag.targetPos[i] = Child(go, "target" + i).transform;
                // Targets stand at (i, 2, 0), one unit above the bet areas at (i, 1, 0); the start
                // points keep their default position.
                mag.targetPos[i].position = new Vector3(i, 2, 0);
            }
            GameObject prefab = Child(go, "OtherChip");
            OtherPlayerChipAnim anim = prefab.AddComponent<OtherPlayerChipAnim>();
            anim.trans = prefab.transform;
            GameObject chips = Child(prefab, "Chips");
            anim.chips = chips.AddComponent<ChipsDisplayer>();
            anim.chips.widget = chips.AddComponent<UIWidget>();
            GameObject chip = Child(chips, "ChipSprite");
            chip.AddComponent<UISprite>();
            // The others' bets test finds a player's flying object through playerName.txtLabel and
            // collects its visible chip_ sprites.
            anim.chips.prefabChipSprite = chip;
            GameObject name = Child(prefab, "Name");
            anim.playerName = name.AddComponent<LabelDisplayer>();
            anim.playerName.widget = name.AddComponent<UIWidget>();
            anim.playerName.txtLabel = Lbl(name, "Text");
            anim.playerName.bg = Spr(name, "Bg");
            mag.m_prefabOtherPlayerChip = prefab;
            return mag;
        }

        // the lobby's money label that Lobby.BasicInfo.Money reads and writes
        internal static void Money(int money)
        {
            GameObject go = new GameObject("Lobby");
            // The lobby object is never activated here; only its fields are used. Money is set
            // last, after PlayerMoney exists; the result test later reads 100000 less a 1000 stake
            // as "99000" on the table.
            go.SetActive(false);
            XMain.instance.lobby = go.AddComponent<Lobby.Lobby>();
            XMain.instance.lobby.basicInfo = go.AddComponent<Lobby.BasicInfo>();
            XMain.instance.lobby.basicInfo.PlayerMoney = Lbl(go, "Money");
            XMain.instance.lobby.basicInfo.PlayerSilver = Lbl(go, "Silver");
            XMain.instance.lobby.basicInfo.PlayerLevel = Lbl(go, "Level");
            XMain.instance.lobby.basicInfo.PlayerLevel.text = "1";
            XMain.instance.lobby.basicInfo.btnBack = Child(go, "Back");
            XMain.instance.lobby.basicInfo.btnBack.AddComponent<BoxCollider>();
            Lobby.BasicInfo.Money = money;
        }

        // XMain on the server, the game scene, the game's service joined, at table 2 (player code 7, limit flag 1)
        private Baccarat AtTable(int money)
        {
            // Seats the player in order: XMain up, lobby money set, scene built with a message
            // box, service joined, then the join reply for table 2, after which the table panel
            // must become active.
            StartXMain();
            Money(money);
            Baccarat b = Build(true);
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(Service); }, 3000));
            m_Server.Send(Service, new byte[] { 11, 2, 7, 1, 1, 0, 0, 0 });
            Assert.True(RunUntil(delegate { return b.panel.gameObject.activeSelf; }, 3000));
            return b;
        }

        private static Table TableAt(Baccarat b, string name)
        {
            // Find looks only at direct children of the grid and gives null until the table list
            // has arrived, which is what the RunUntil below polls for.
            Transform t = b.hall.grid.transform.Find(name);
            return t == null ? null : t.GetComponent<Table>();
        }

        [Fact]
        public void Hall_TableListAndCounts_EnterSends11_BackInsideAsksThenSends12()
        {
            StartXMain();
            Baccarat b = Build(true);
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(Service); }, 3000));

            // [01] a byte a table: table 1 kept (bit 7) with 5 players, table 2 with 3
            m_Server.Send(Service, new byte[] { 1, 0x85, 3 });
            // 0x85 = 128 + 5, so the first table has bit 7 set and 5 players, while 3 has bit 7
            // clear. Grid child "0" is table 1 and "1" is table 2.
            Assert.True(RunUntil(delegate { return TableAt(b, "1") != null; }, 3000));
            Table first = TableAt(b, "0");
            Assert.Equal("hall_table1", first.GetComponent<UISprite>().spriteName);
            Assert.Equal("hall_table2", TableAt(b, "1").GetComponent<UISprite>().spriteName);
            Assert.Equal("5", first.labelNumber.text);
            Assert.Equal("hn_02", first.digitsInOne.spriteName);

            // [13][00 01]: one more player at table 1
            m_Server.Send(Service, new byte[] { 13, 0, 1 });
            Assert.True(RunUntil(delegate { return first.labelNumber.text == "6"; }, 3000));
            Assert.Equal("3", TableAt(b, "1").labelNumber.text);

            // Enter on table 2: [11][02]; the hall hides
            UICamera.Notify(TableAt(b, "1").m_btnEnter.gameObject, "OnClick", null);
            // Enter sends only [11][table], 2 for grid child "1"; the full eight-byte [11] reply
            // below is what seats the player.
            Assert.True(m_Server.Expect(Service, new byte[] { 11, 2 }, 3000));
            Assert.False(b.hall.gameObject.activeSelf);

            // joined: the table panel shows its number
            m_Server.Send(Service, new byte[] { 11, 2, 7, 1, 1, 0, 0, 0 });
            Assert.True(RunUntil(delegate { return b.panel.gameObject.activeSelf; }, 3000));
            Assert.Equal("2", b.panel.m_txtTableNo.text);

            // Back inside the table asks first; OK leaves with the player code: [12][07]
            b.center.onClickBack();
            Assert.True(UIMsgBox.IsShow());
            // A 200 ms wait for [12] must fail, because nothing leaves before the prompt is
            // confirmed; OK then sends [12] with the player code 7 from the join reply.
            Assert.False(m_Server.Expect(Service, new byte[] { 12 }, 200));
            UICamera.Notify(b.box.m_OkBtn.gameObject, "OnClick", null);
            Assert.True(m_Server.Expect(Service, new byte[] { 12, 7 }, 3000));
            // The server's bare [12] brings back the hall and hides the table.
            m_Server.Send(Service, new byte[] { 12 });
            Assert.True(RunUntil(delegate { return b.hall.gameObject.activeSelf && !b.panel.gameObject.activeSelf; }, 3000));
        }

        [Fact]
        public void Bets_ChipOnAreas_TieOverLimitRefused_BetSends21()
        {
            Baccarat b = AtTable(100000);
            BetArea area = b.panel.betArea;

            // [81][20]: bets open for 20 s
            m_Server.Send(Service, new byte[] { 81, 20 });
            Assert.True(RunUntil(delegate { return b.panel.m_bCanBet; }, 3000));
            Assert.Equal("cn03", b.panel.controller.digitsInTen1.spriteName);

            // chip 500 on banker twice, on tie twice: the tie's limit is 1 chip, the second is refused (678)
            UICamera.Notify(b.buttons["btnChip500"], "OnClick", null);
            // With chip 500 selected, two clicks on area 0 stake 1000 on banker and one click on
            // area 2 stakes 500 on tie.
            UICamera.Notify(area.betAreas[0], "OnClick", null);
            UICamera.Notify(area.betAreas[0], "OnClick", null);
            UICamera.Notify(area.betAreas[2], "OnClick", null);
            Assert.False(UIMsgBox.IsShow());
            UICamera.Notify(area.betAreas[2], "OnClick", null);
            // The second tie click would pass the tie's one-chip limit: the box shows system
            // message 678, and the total stays 1500 = 1000 + 500.
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(678), b.box.m_Message.text);
            Assert.Equal("1500", b.panel.m_txtTotalBet.text);

            // the chips fly onto the areas, then the stacks show the bets
            Assert.True(RunUntil(delegate { return area.betChipsSelf[0].label.text == "1000" && area.betChipsSelf[2].label.text == "500"; }, 3000));

            // Bet sends the five areas in chips of 500 and locks betting
            UICamera.Notify(b.buttons["btnBet"], "OnClick", null);
            // The body lists the five areas in chips of 500: banker 2, player 0, tie 1, then 0 and
            // 0. After sending, betting is locked and the Bet button is disabled.
            Assert.True(m_Server.Expect(Service, new byte[] { 21, 2, 0, 1, 0, 0 }, 3000));
            Assert.False(b.panel.m_bCanBet);
            Assert.False(b.panel.controller.btnBet.isEnabled);
        }

        // runs frames (no waiting) until done() or max frames
        private static bool Frames(System.Func<bool> done, int max)
        {
            // Same stepping as SlotGameScene.FramesUntil: a frame first, then the check, and false
            // after max frames.
            for (int i = 0; i < max; i++)
            {
                Player.Frame(1f / 30f);
                if (done())
                {
                    return true;
                }
            }
            return false;
        }

        // card code: rank 1..13, suit 1..4
        private static byte Code(int rank, int suit)
        {
            // Codes run 1..52, which leaves 0 for "no card": Code(3, 2) = 2 * 4 + 2 = 10, Code(13,
            // 1) = 49, Code(1, 4) = 4.
            return (byte)((rank - 1) * 4 + suit);
        }

        [Fact]
        public void Hand_Packet150_DealsHidden_SqueezeThenOpensPlayerThenBanker()
        {
            Baccarat b = AtTable(100000);
            Dealer dealer = b.panel.dealer;

            // [150][step][banker 3, K, -][player 8, A, -]: player 9, banker 3, no third cards
            m_Server.Send(Service, new byte[] { 150, 4, Code(3, 2), Code(13, 1), 0, Code(8, 3), Code(1, 4), 0 });
            // A 0 code means no third card. Once the hand is dealt, the panel is in firstFlip with
            // every card hidden: sprite "logo" and score -1.
            Assert.True(RunUntil(delegate { return b.panel.isTotallyDelay; }, 3000));
            Assert.Equal((int)StepFlag.firstFlip, b.panel.stepFlag);
            Assert.Equal("logo", dealer.player.Cards[0].display.spriteName);
            Assert.Equal(-1, dealer.player.Cards[0].score);

            // the player's two cards are squeezed, then opened
            Assert.True(Frames(delegate { return b.center.animPeepCard.playing; }, 200));
            // animPeepCard.flag1 reads 1 during the player's squeeze and 2 during the banker's.
            Assert.Equal(1, b.center.animPeepCard.flag1);
            Assert.True(Frames(delegate { return dealer.player.Cards[0].open && dealer.player.Cards[1].open; }, 2000));
            Assert.Equal("84", dealer.player.Cards[0].display.spriteName);
            // 8 + A = 9 with no pair; the banker below shows 3 + K = 13, counted as 3.
            Assert.Equal(9, dealer.player.point);
            Assert.False(dealer.player.isPair());

            // then the banker's
            Assert.True(Frames(delegate { return b.center.animPeepCard.flag1 == 2; }, 1000));
            Assert.True(Frames(delegate { return dealer.banker.Cards[0].open && dealer.banker.Cards[1].open; }, 2000));
            Assert.Equal("D1", dealer.banker.Cards[1].display.spriteName);
            Assert.Equal(3, dealer.banker.point);
        }

        [Fact]
        public void ThirdCards_PlayerThenBankerDraws_SqueezedAndOpened_ResultThenNextRoundsBets()
        {
            Baccarat b = AtTable(100000);
            GamePanel p = b.panel;
            // round 1: player 2, 3 (5) draws a 4: 9; banker 10, 7 stands. round 2: player 2, 4 stands; banker A, 2 (3) draws a 5: 8
            byte[][] hands = {
                new byte[] { 150, 4, Code(10, 1), Code(7, 2), 0, Code(2, 3), Code(3, 4), Code(4, 1) },
                new byte[] { 150, 4, Code(1, 1), Code(2, 2), Code(5, 3), Code(2, 4), Code(4, 3), 0 } };
            // Round 0 draws for the player and round 1 for the banker, so drawer, winner and the
            // expected points are indexed by r, and the third-card squeeze flag is r + 1.
            CardsInfo[] drawer = { p.dealer.player, p.dealer.banker };
            GameObject[] winner = { p.upshot.playerWin, p.upshot.bankerWin };
            for (int r = 0; r < 2; r++)
            {
                m_Server.Send(Service, hands[r]);
                Assert.True(RunUntil(delegate { return p.isTotallyDelay; }, 3000));

                // the third card is dealt, squeezed (1 player, 2 banker), opened; then the result
                Assert.True(Frames(delegate { return b.center.animPeepThirdCard.flag1 == r + 1; }, 3000));
                Assert.True(Frames(delegate { return drawer[r].Cards[2].open; }, 3000));
                // Round 0: 2 + 3 + 4 = 9 against 10 + 7 = 17, counted as 7, so the player wins.
                // Round 1: A + 2 + 5 = 8 against 2 + 4 = 6, so the banker wins.
                Assert.Equal(new[] { 9, 8 }[r], drawer[r].point);
                Assert.True(Frames(delegate { return p.upshot.panel.activeSelf; }, 1000));
                Assert.True(winner[r].activeSelf);

                // the cards swept, 120 frames on the table says the hand is shown, and takes the next round's bets
                Assert.True(Frames(delegate { return !p.isTotallyDelay; }, 1000));
                // 120 idle frames, 4 s at 1/30 s each; the client then sends [150][3], and
                // [81][20] opens the next round.
                Frames(delegate { return false; }, 120);
                Assert.True(m_Server.Expect(Service, new byte[] { 150, 3 }, 3000));
                m_Server.Send(Service, new byte[] { 81, 20 });
                Assert.True(RunUntil(delegate { return p.m_bCanBet; }, 3000));
            }
        }

        private static void Deal(CardsInfo hand, params int[] codes)
        {
            // Fills a hand directly: the first codes.Length cards are open with their codes, and
            // the rest are closed with 0. stepToThirdCard is true only when three codes are given.
            for (int i = 0; i < 3; i++)
            {
                hand.Cards[i].open = i < codes.Length;
                hand.Cards[i].result = i < codes.Length ? codes[i] : 0;
            }
            hand.stepToThirdCard = codes.Length > 2;
        }

        [Fact]
        public void Result_PlayerDrewBankerStood_RuleBanner_TieReturnsStakes_SumPanel()
        {
            Baccarat b = AtTable(100000);
            GamePanel p = b.panel;

            // own bet accepted: 2 chips on player
            m_Server.Send(Service, new byte[] { 22, 0, 2, 0, 0, 0 });
            // [22] confirms the own bet of 2 chips on player, seen as betMoney[6] == 2, and money
            // reads 100000 - 1000 = 99000.
            Assert.True(RunUntil(delegate { return p.betMoney[6] == 2; }, 3000));
            Assert.Equal("99000", p.m_txtMoney.text);

            // player 4, A then 8 = 3; banker 3, K = 3 and stands on the player's 8: a tie
            Deal(p.dealer.player, Code(4, 1), Code(1, 2), Code(8, 3));
            Deal(p.dealer.banker, Code(3, 1), Code(13, 2));
            // The stakes are written by hand at indices 1 and 6 instead of arriving in packets.
            // The earn panel is then given zeros, and FlowControl.Play(4) starts from step 4, the
            // step byte of the hand bodies.
            p.betMoneyTemp[1] = 2;
            p.betMoneyTemp[6] = 2;
            p.earnPanel.updateEarn(0, 0, 0, 0, 0);
            b.center.flowControl.Play(4);

            // the banker's draw rule: banker 3 stands on the player's third card 8
            Player.Frame(1f / 30f);
            // After one frame the rule banner is switched in by hand so its sprite can be read.
            p.dealer.addCardInfo.onSwitchTo();
            Assert.Equal("w12_07", p.dealer.addCardInfo.info.spriteName);

            // the result: tie, points 3 and 3; the player stake comes back (label 1000)
            Assert.True(Frames(delegate { return p.upshot.panel.activeSelf; }, 100));
            Assert.True(p.upshot.tie.activeSelf);
            Assert.False(p.upshot.playerWin.activeSelf);
            Assert.Equal("no_04", p.upshot.playerPoint.spriteName);
            // The tie returns the player stake: within ten frames the own player stack reads 1000
            // = 2 * 500, and the banker stack stays empty.
            Assert.True(Frames(delegate { return p.betArea.betChipsSelf[1].label.text == "1000"; }, 10));
            Assert.Equal(string.Empty, p.betArea.betChipsSelf[0].label.text);

            // the summary: own bets 1000 on player, the tie crown
            Assert.True(Frames(delegate { return p.sumPanel.results[1].text == "1000"; }, 400));
            Assert.Equal("1000", p.sumPanel.results[5].text);
            Assert.True(p.sumPanel.crowns[2].activeSelf);
            Assert.False(p.sumPanel.crowns[1].activeSelf);
        }

        private static byte[] Packet(params object[] parts)
        {
            // Strings become UTF-16 little-endian bytes (Encoding.Unicode) with no length or
            // terminator. Every other part goes through Convert.ToByte, which throws outside
            // 0..255; for example, Packet(90, "AB") gives 90, 65, 0, 66, 0.
            List<byte> bytes = new List<byte>();
            foreach (object part in parts)
            {
                if (part is string)
                {
                    bytes.AddRange(System.Text.Encoding.Unicode.GetBytes((string)part));
                }
                else
                {
                    bytes.Add(System.Convert.ToByte(part));
                }
            }
            return bytes.ToArray();
        }

        [Fact]
        public void PeepStages_MayPoints_AceStopsAtItsLastStage()
        {
            // a 7 of code 25: three-sided, four stages; at stage 2 it may still be 6, 7 or 8
            AnimPeepCardData.cardData seven = AnimPeepCardData.createCard(1, 25);
            // Code 25 = (7 - 1) * 4 + 1 under Code's formula, a 7 of suit 1, matching point 7 and
            // flower 1.
            Assert.Equal(7, seven.point);
            Assert.Equal(1, seven.flower);
            Assert.Equal(AnimPeepCardData.enumSideType.eThree, seven.sideType);
            Assert.Equal(4, seven.maxStage);
            // At stage 2 the card may still be a 6, 7 or 8 and cannot rotate; at stage 3 it can.
            seven.setAndCheckStage(2);
            seven.setMayPoint();
            Assert.Equal(new List<int> { 6, 7, 8 }, seven.mayPoints);
            Assert.False(seven.canRotate());
            seven.setAndCheckStage(3);
            Assert.True(seven.canRotate());

            // an ace has two stages: the squeeze's third step leaves it at its last one
            AnimPeepCardData.cardData ace = AnimPeepCardData.createCard(2, 2);
            // Code 2 is an ace of suit 2. Setting stage 3 leaves it at its last stage, where only
            // 1 remains possible.
            ace.setAndCheckStage(3);
            Assert.True(ace.isMaxStage());
            ace.setMayPoint();
            Assert.Equal(new List<int> { 1 }, ace.mayPoints);
        }

        [Fact]
        public void Roads_Packet160_CountsBigRoadDerivedRoadsAndAskRoad()
        {
            Baccarat b = AtTable(100000);
            RoadPanel road = b.panel.roadPanel;
            // Up to five frames for the panel to create m_RoadRecord before the road body arrives;
            // the result is not checked.
            Frames(delegate { return road.m_RoadRecord != null; }, 5);

            // a byte a round: type*100 + pair*10 + point: B5, B7, P8, P6 with banker pair, B6, tie 4 with player pair
            m_Server.Send(Service, new byte[] { 160, 5, 7, 108, 116, 6, 224 });
            // 116 = 1 * 100 + 1 * 10 + 6 is a player 6 with a banker pair, and 224 is a tie 4 with
            // a player pair. The counts read banker 3, player 2, tie 1, then 1 and 1 for the two
            // pairs.
            Assert.True(RunUntil(delegate { return road.m_txtCounts[0].text == "3"; }, 3000));
            Assert.Equal(new[] { "3", "2", "1", "1", "1" }, System.Array.ConvertAll(road.m_txtCounts, l => l.text));

            // big road: B B | P P | B (the tie marked on it)
            BigRoadMark third = road.m_RoadRecord.getBigRoadPosRecord(2, 0);
            Assert.Equal(eResultType.eBanker, third.ResultType);
            Assert.Equal(1, third.TieTime);
            Assert.Equal(ePairType.eBankerPair, road.m_RoadRecord.getBigRoadPosRecord(1, 1).PairType);
            Assert.Null(road.m_RoadRecord.getBigRoadPosRecord(2, 1));
            // Units go column by column with six rows each, so column 1, row 1 is unit 1 * 6 + 1 =
            // 7.
            Assert.Equal("r1", road.m_uiBigRoad.m_BigRoadUnits[1 * 6 + 1].sprResult.spriteName);

            // big-eye road: red, red; small road not started
            Assert.Equal(eSmallRoadMark.eRed, road.m_RoadRecord.getBigEyeRoadRecord(0, 0));
            Assert.Equal(eSmallRoadMark.eRed, road.m_RoadRecord.getBigEyeRoadRecord(0, 1));
            Assert.Equal(eSmallRoadMark.eNone, road.m_RoadRecord.getSmallRoadRecord(0, 0));
            Assert.Equal("s3", road.m_uiBigEyeRoad.m_BigEyeRoadUnits[1].sprResult.spriteName);
            // A road that has not started leaves its first unit's sprite at alpha 0.
            Assert.Equal(0f, road.m_uiSmallRoad.m_SmallRoadUnits[0].sprResult.alpha);

            // ask road: a banker next keeps the big eye red, a player next turns it blue
            Assert.Equal("s3", road.m_sprAskRoads[0].spriteName);
            Assert.Equal("s1", road.m_sprAskRoads[1].spriteName);
            Assert.Equal(string.Empty, road.m_sprAskRoads[2].spriteName);
            Assert.Equal("s4", road.m_sprAskRoads[3].spriteName);
            Assert.Equal("s2", road.m_sprAskRoads[4].spriteName);
        }

        [Fact]
        public void OthersBets_Packet21_ChipsFlyWithName_BetList_PlayerOutRemovesRow()
        {
            Baccarat b = AtTable(100000);
            GamePanel p = b.panel;
            m_Server.Send(Service, new byte[] { 81, 20 });
            // [90] with a name adds a player row to the bet list; [91] with a name removes one.
            m_Server.Send(Service, Packet(90, "Ann"));
            m_Server.Send(Service, Packet(90, "Bob"));
            Assert.True(RunUntil(delegate { return p.betPanel.grid.transform.childCount == 2; }, 3000));

            // Ann bets 2 chips on banker and 1 on banker pair
            m_Server.Send(Service, Packet(21, 2, 0, 0, 1, 0, "Ann"));
            Assert.True(RunUntil(delegate { return p.otherPlayerChipMag.listPlayerBetData.Count == 1; }, 3000));
            BetInfo ann = null;
            foreach (BetInfo row in p.betPanel.grid.GetComponentsInChildren<BetInfo>())
            {
                if (row.infoName == "Ann")
                {
                    ann = row;
                }
            }
            // A stake on area a shows in Labels[a + 1], and areas with nothing show an empty
            // string.
            Assert.Equal("2", ann.Labels[1].text);
            Assert.Equal(string.Empty, ann.Labels[2].text);
            Assert.Equal("1", ann.Labels[4].text);

            // ten frames later her chips fly with her name: a 1000 chip to the banker area
            Assert.True(Frames(delegate { return p.otherPlayerChipMag.listPlayerBetData.Count == 0; }, 12));
            List<string> chips = new List<string>();
            foreach (OtherPlayerChipAnim anim in p.otherPlayerChipMag.GetComponentsInChildren<OtherPlayerChipAnim>())
            {
                if (anim.playerName.txtLabel.text == "Ann")
                {
                    foreach (UISprite chip in anim.chips.GetComponentsInChildren<UISprite>())
                    {
                        if (chip.alpha == 1f && chip.spriteName.StartsWith("chip_"))
                        {
                            chips.Add(chip.spriteName);
                        }
                    }
                }
            }
            chips.Sort();
            Assert.Equal(new List<string> { "chip_s1", "chip_s2" }, chips);

            // landed and faded: the table's stack on banker shows her 1000
            Assert.True(Frames(delegate { return p.betArea.betChipsOthers[0].label.text == "1000"; }, 300));

            // Bob leaves: his row goes; an unknown name changes nothing
            m_Server.Send(Service, Packet(91, "Bob"));
            m_Server.Send(Service, Packet(91, "Nobody"));
            // Only the known player's row goes; the unknown name leaves the list at one row.
            Assert.True(RunUntil(delegate { return p.betPanel.grid.transform.childCount == 1; }, 3000));
            Assert.Equal("Ann", p.betPanel.grid.transform.GetChild(0).GetComponent<BetInfo>().infoName);
        }

        [Fact]
        public void TestPanel_BuildsTheHandByTheDrawRules_DealsIt()
        {
            Baccarat b = AtTable(100000);
            GameObject go = Child(b.panel.gameObject, "TestPeepCard");
            TestPeepCard test = go.AddComponent<TestPeepCard>();
            test.gamepanel = b.panel;
            // Six popups each: entries 0..2 are the player's cards and 3..5 the banker's, with
            // "None" for no card; the suit entries use the panel's own suit names.
            test.listFlowers = new UIPopupList[6];
            test.listPoints = new UIPopupList[6];
            // player 4, A, no third; banker 3, 4 (7) with a third 5 chosen
            string[] points = { "4", "A", "None", "3", "4", "5" };
            string[] flowers = { "黑桃", "愛心", "None", "梅花", "方塊", "黑桃" };
            for (int i = 0; i < 6; i++)
            {
                test.listPoints[i] = Child(go, "point" + i).AddComponent<UIPopupList>();
                test.listPoints[i].value = points[i];
                test.listFlowers[i] = Child(go, "flower" + i).AddComponent<UIPopupList>();
                test.listFlowers[i].value = flowers[i];
            }
            test.speed = Child(go, "speed").AddComponent<UIPopupList>();
            test.speed.value = "慢";

            // onClickStart applies the draw rules to the chosen cards. The player's 4 + A = 5 gets
            // a third card, and the banker's 3 + 4 = 7 drops its chosen third card.
            test.onClickStart();

            // the player's 5 must draw: a J of spades is added; the banker's 7 stands: its third is dropped
            Assert.Equal("J", test.listPoints[2].value);
            Assert.Equal("None", test.listPoints[5].value);
            GamePanel p = b.panel;
            // getCardRecord lists the banker first: records 0..2 are 3, 4 and none, and records
            // 3..5 the player's 4, A and J, e.g. Code(11, 1) = 10 * 4 + 1 = 41.
            Assert.Equal(new[] { Code(3, 2), Code(4, 4), 0, Code(4, 1), Code(1, 3), Code(11, 1) },
                new[] { p.getCardRecord(0), p.getCardRecord(1), p.getCardRecord(2), p.getCardRecord(3), p.getCardRecord(4), p.getCardRecord(5) });

            // and the hand is dealt: hidden cards, then the player's squeeze
            Assert.Equal((int)StepFlag.firstFlip, p.stepFlag);
            Assert.True(p.isTotallyDelay);
            Assert.True(Frames(delegate { return b.center.animPeepCard.playing; }, 200));
        }

        [Fact]
        public void TestPanel_ChipAnimTicks_NextPlayerFliesAFrameLater()
        {
            // Only the chip manager and the test panel are built, without a server or a
            // GameCenter.
            Player.Reset();
            GameObject root = new GameObject("Game");
            OtherPlayerChipMag mag = OtherChips(root);
            GameObject go = Child(root, "TestChipAnim");
            TestChipAnim test = go.AddComponent<TestChipAnim>();
            test.otherPlayerChipMag = mag;
            test.basicTick = Child(go, "basicTick").AddComponent<UISlider>();
            test.ranTick = Child(go, "ranTick").AddComponent<UISlider>();
            test.count = Lbl(go, "count");
            test.go = Child(go, "panel");

            // a basic tick of 0 is kept at 1; no random ticks
            test.basicTick.value = 0f;
            test.changeBasicTick();
            test.ranTick.value = 0f;
            test.changeRanTick();

            // Two queued bets: 1 chip on area 0 and 2 chips on area 1. After one frame the count
            // label reads 2.
            mag.addData("A", new[] { 1, 0, 0, 0, 0 }, null, null);
            mag.addData("B", new[] { 0, 2, 0, 0, 0 }, null, null);
            mag.play();
            Player.Frame(1f / 30f);
            Assert.Equal("2", test.count.text);

            // the first flies at the tenth tick, the next one tick later
            Frames(delegate { return mag.listPlayerBetData.Count < 2; }, 20);
            Assert.Equal(1, mag.listPlayerBetData.Count);
            Player.Frame(1f / 30f);
            Assert.Empty(mag.listPlayerBetData);
            Player.Frame(1f / 30f);
            Assert.Equal("0", test.count.text);

            // With the panel active, one click on the show button hides it.
            test.onClickShow();
            Assert.False(test.go.activeSelf);
        }

        private int BetsSent()
        {
            int n = 0;
            foreach (byte[] body in m_Server.ReceivedBodies(Service))
            {
                if (body.Length == 6 && body[0] == 21)
                {
                    n++;
                }
            }
            return n;
        }

        [Fact]
        public void AutoBet_NextRoundRepeatsLastBetsByItself_CancelWithNothingBetSendsNothing()
        {
            Baccarat b = AtTable(100000);
            BetArea area = b.panel.betArea;
            Controller ctl = b.panel.controller;

            // round 1: 2 chips on player, sent and accepted
            m_Server.Send(Service, new byte[] { 81, 20 });
            Assert.True(RunUntil(delegate { return b.panel.m_bCanBet; }, 3000));
            // The Again button is disabled in this first round. Two clicks on area 1 stake 2
            // chips, sent as [21][0 2 0 0 0].
            Assert.False(ctl.btnBetAgain.isEnabled);
            UICamera.Notify(area.betAreas[1], "OnClick", null);
            UICamera.Notify(area.betAreas[1], "OnClick", null);
            UICamera.Notify(b.buttons["btnBet"], "OnClick", null);
            Assert.True(m_Server.Expect(Service, new byte[] { 21, 0, 2, 0, 0, 0 }, 3000));
            m_Server.Send(Service, new byte[] { 22, 0, 2, 0, 0, 0 });
            // The [22] echo with the same counts marks the bet as made, and earn label 6 then
            // reads 1.
            Assert.True(RunUntil(delegate { return b.panel.isBet; }, 3000));
            Assert.Equal("1", b.panel.earnPanel.Labels[6].text);

            // auto on: the next round bets the same by itself
            Assert.True(ctl.btnBetAuto.isEnabled);
            ctl.onClickBetAuto();
            // The auto button switches to its stop sprite. The next [81] makes the client send the
            // same body without any click, which brings the bet bodies to 2.
            Assert.Equal("btn_stopauto_1", ctl.btnBetAuto.normalSprite);
            m_Server.Send(Service, new byte[] { 81, 20 });
            Assert.True(RunUntil(delegate { return BetsSent() == 2; }, 3000));
            Assert.Equal(new byte[] { 21, 0, 2, 0, 0, 0 }, m_Server.ReceivedBodies(Service).FindLast(x => x[0] == 21));

            // auto off, round 3: a cancel with nothing bet clears nothing and sends nothing
            ctl.onClickBetAuto();
            m_Server.Send(Service, new byte[] { 81, 20 });
            Assert.True(RunUntil(delegate { return b.panel.m_bCanBet; }, 3000));
            // With auto off, Again is enabled in round 3 after the earlier bets, and Cancel with
            // nothing staked leaves the total at 0.
            Assert.True(ctl.btnBetAgain.isEnabled);
            UICamera.Notify(b.buttons["btnCancel"], "OnClick", null);
            Assert.Equal("0", b.panel.m_txtTotalBet.text);
            // A fixed 100 ms wait, since the condition never holds; no third bet body may have
            // arrived by then.
            RunUntil(delegate { return false; }, 100);
            Assert.Equal(2, BetsSent());
        }
    }
}
