/*
 * Entry component for the Game25 scene. Start sends login message 0/101/25, registers onClickBack
 * with the lobby back button and polls the network every 0.1 s through GraphicUpdate. Each
 * received message is dispatched on its second byte, either to this class or to the Box, SerialNo,
 * FlipCard, FuDai or TrumpTicket manager. onClickBack closes the first open sub-page in a fixed
 * order, or else logs out and returns to the lobby. OpenPage is the shared helper the managers use
 * to create their pages.
 */
using UnityEngine;
using Public;
using Lobby;

namespace Game25
{
    public class Game25 : MonoBehaviour
    {
        /// <summary>
        /// Test switch read by the pages. When true, no login, logout or exchange messages are sent
        /// and back presses do nothing here.
        /// </summary>
        public static bool Game25Test = false;


        public RentetiaIOStream m_NetIO;

        public BoxMgr m_BoxMgr;
        public FuDaiMgr m_FuDaiMgr;
        public SerialNoMgr m_SerialNoMgr;
        public CFlipCardMgr m_FlipCardMgr;
        public TrumpTicketMgr m_TrumpTicketMgr;

        // Use this for initialization
        void Start()
        {
            if (m_NetIO == null)
            {
                this.m_NetIO = base.GetComponent<RentetiaIOStream>();
            }

            // Skipped in test mode or when XMain.isDestroy is set.
            if ((Game25Test == false) && (XMain.isDestroy == false))
            {
                XMain.instance.send(new byte[]{
                    0,
                    101,
                    25});

                if ((XMain.instance.lobby != null) && (XMain.instance.lobby.basicInfo != null))
                {
                    XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
                }

            }

            // CancelInvoke first, so GraphicUpdate is never scheduled twice.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);

            // Opens the card page directly when the lobby reports the red envelope code page flag;
            // OnClickTrumpTicketBtn then clears that flag.
            if (XMain.instance.lobby != null && XMain.instance.lobby.CheckFromRedEnvelopeCodePageOpen())
            {
                m_TrumpTicketMgr.OnClickTrumpTicketBtn();
            }

        }

        void GraphicUpdate()
        {

            byte[] array = new byte[0];
            // read returns false when no message is waiting. array[1] is the message type, and
            // array[0] is not checked here.
            if ((this.m_NetIO.read(ref array)))
            {
                switch (array[1])
                {
                    case 1:// Game25ui页面初始化数据
                        RcvGame25Info( ref array );
                        break;
                    case 101:
                        RcvLoginResult(ref array);
                        break;
                    case 10:// 宝箱
                        m_BoxMgr.RcvBoxData(ref array);
                        break;
                    case 11:// 提号
                        m_SerialNoMgr.RcvSerialNoData(ref array);
                        break;
                    case 12:// 开牌
                        m_FlipCardMgr.RcvFlipCardData(ref array);
                        break;
                    case 20:// 偏航卡
                        m_FuDaiMgr.RcvFuDaiData(ref array);
                        break;
                    case 21:// 扑克牌
                        m_TrumpTicketMgr.RcvTrumpTicketData(ref array);
                        break;
                    // Types 30 and 100, and any unknown type, are read and dropped.
                    case 30:
                        break;
					case 100:
                        break;
                    default:
                     break;
                }
            }
        }

        // 宝箱返回 
        public void onClickBack()
        {
            if( Game25Test == false )
            {
                // Pages are checked in this order and only the first open one is closed per press.
                // A destroyed page counts as closed. The handler is then added to the lobby back
                // event again.
                if( m_BoxMgr.m_BoxPage )
                {
                    m_BoxMgr.m_BoxPage.onClickBack();
                    XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
                    SoundManager.GetInstance.DestroyBGMusic();
                }
                else if( m_FuDaiMgr.m_FuDaiPage )
                {
                    m_FuDaiMgr.m_FuDaiPage.onClickBack();
                    XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
                    SoundManager.GetInstance.DestroyBGMusic();
                }
                else if( m_SerialNoMgr.m_SerialNoPage  )
                {
                    m_SerialNoMgr.m_SerialNoPage.OnClickCancel();
                    XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
                }
                else if( m_FlipCardMgr.m_FlipCardPage )
                {
                    m_FlipCardMgr.m_FlipCardPage.OnClickBack();
                    XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
                }
                else if( m_TrumpTicketMgr.trumpTicketPage )
                {
                    m_TrumpTicketMgr.trumpTicketPage.onClickBack();
                    XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
                    SoundManager.GetInstance.DestroyBGMusic();
                }
                else
                {
                    // No page is open, so this sends logout 0/100/25 and loads the lobby scene.
                    byte[] array = new byte[]{
                        0,
                        100,
                        25};
                    this.m_NetIO.write(array);
                // 成功退出游戏
                    XMain.instance.LoadSceneWithLoading("Lobby");    
                }
            }
        }

        /*
         * 打开二级页面
         */
        public MonoBehaviour OpenPage(GameObject PagePrefab, string CalssName , Transform Parent)
        {
            // The component is looked up by its type name through GetComponent(string). The page
            // is reparented with unit scale and zero local position, and null is returned if
            // instantiation gives nothing.
            var InstnaceObj = Instantiate(PagePrefab) as GameObject;
            if (InstnaceObj != null)
            {
                MonoBehaviour oBehaviour = InstnaceObj.GetComponent(CalssName) as MonoBehaviour;
                oBehaviour.transform.parent = Parent;
                oBehaviour.transform.localScale = new Vector3(1, 1, 1);
                oBehaviour.transform.localPosition = new Vector3(0, 0, 0);

                return oBehaviour;
            }
            return null;
        }

        // 获取偏航信息
        bool RcvGame25Info( ref byte[] Data )
        {
            // 偏航的数量
            m_FuDaiMgr.FuDaiNumber = Data[2] * 256 + Data[3];
            // 箱子的数量
            m_BoxMgr.BoxNumber = Data[4] * 256 + Data[5];

            // Both counts above are two bytes, high byte first: Data[2] = 1 and Data[3] = 44 give
            // 300. The method always returns true.
            return true;
        }

        bool RcvLoginResult( ref byte[] Data )
        {
            // Any status byte other than 1 sends the player back to the lobby.
            if( Data[2] != 1 )
            {
                // 失败退出
                XMain.instance.LoadSceneWithLoading("Lobby");
            }

            return true;
        }

    }
}
