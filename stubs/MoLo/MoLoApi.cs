// Stand-in for the MoLo login SDK (the moLo app and its service are not reached): a plain sign-in service
// that answers "not logged in". Its two callers name two namespaces: LoginMainProcess takes the behaviour
// from Beltarel.MoLoApi, moLoCallback takes the callback interface from Yago.MoLoApi; each type is declared
// once, in the namespace its caller names. Login, and a login key handed in through _text (the guid the
// moLo app gives back), are answered a frame later through the callback's onErrorLog.
using System;
using System.Collections.Generic;
using UnityEngine;
using Yago.MoLoApi;

namespace Yago.MoLoApi
{
    public interface IMoLoApiCallBack
    {
        void onErrorLog(string sLog);
        void onLoginLog(string sLog);
        void onFirstLoginKey(string sFlk);
        void onLoginKey(string sLoginKey);
    }
}

namespace Beltarel.MoLoApi
{
    public class MoLoApiBehavior : MonoBehaviour
    {
        public int m_iProductSN;
        public string _text;

        IMoLoApiCallBack m_Callback;
        bool m_bInited;
        readonly Queue<Action> m_Answers = new Queue<Action>();

        public void setCallback(IMoLoApiCallBack callback)
        {
            m_Callback = callback;
        }

        public void Init()
        {
            m_bInited = true;
        }

        public void Login(bool useStorePoint)
        {
            m_Answers.Enqueue(delegate
            {
                NotLoggedIn(m_bInited ? "not logged in" : "moLo API is not initialized");
            });
        }

        void Update()
        {
            if (!string.IsNullOrEmpty(_text))
            {
                _text = null;
                NotLoggedIn("not logged in");
            }
            for (int n = m_Answers.Count; n > 0; n--)
                m_Answers.Dequeue()();
        }

        void NotLoggedIn(string log)
        {
            if (m_Callback != null)
                m_Callback.onErrorLog(log);
        }
    }
}
