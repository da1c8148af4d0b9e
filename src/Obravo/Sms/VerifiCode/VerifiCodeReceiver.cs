#define JNI
using System;
using System.Collections;
using UnityEngine;

namespace Obravo.Sms.VerifiCode
{
    public class VerifiCodeReceiver : MonoBehaviour
    {
#if JNI
        const string JAR_CLASSPATH = "com/example/sms_read/SMS_Read";
        const string JAR_MATHOD_NAME = "getVerifiCode";

        //判定"String.搂"is using UTF8 string code.
        const string SIG_JAVASTRING = "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";

#endif

        public delegate void ReceiveCallBack(string _VerifiCode);

        string m_strHeader;
        string m_strFooter;
        string m_strVerifiCode = null;

        float m_fRequireInterval = 1f;

        ReceiveCallBack m_ReceiveCallBack;

        Coroutine m_ReceiveCoroutine;

        public float RequireInterval
        {
            get { return m_fRequireInterval; }
            set { m_fRequireInterval = value; }
        }

        IntPtr cls_JavaClass = IntPtr.Zero;
        IntPtr jf_getVerifiCode = IntPtr.Zero;

        object[] args = new object[1];

        public bool StartReceive(ReceiveCallBack _CallBack, string _strHeader, string _strFooter, float _fRequireInterval)
        {
            m_strVerifiCode = null;
            m_ReceiveCallBack = _CallBack;

            m_strHeader = _strHeader;
            m_strFooter = _strFooter;

            m_fRequireInterval = _fRequireInterval;

            AndroidJNI.AttachCurrentThread();

            bool bGetSDKDone = getJavaClassAndMethod();

            if (bGetSDKDone)
            {
                m_ReceiveCoroutine = StartCoroutine(RequireVerifiCodePerSec(m_fRequireInterval));
            }
            
            return bGetSDKDone;
        }

        public void StopReceive()
        {
            if (m_ReceiveCoroutine != null)
            {
                StopCoroutine(m_ReceiveCoroutine);
                m_ReceiveCoroutine = null;
            }
        }

        public string GetVerifiCode()
        {
            if (m_strVerifiCode != null)
            {
                return m_strVerifiCode;
            }

            Debug.Log("VerifiCode Not yet received...");
            return null;
        }

        IEnumerator RequireVerifiCodePerSec(float fWaitSec)
        {
            Debug.Log("IEnumerator IN... ");

            while (m_strVerifiCode == null)
            {
                m_strVerifiCode = GetSMSVerifiCode();
                Debug.Log("VerifiCode received : " + m_strVerifiCode);

                yield return new WaitForSeconds(fWaitSec);
            }
            
            m_ReceiveCallBack(m_strVerifiCode);
            Debug.Log("m_ReceiveCallBack(m_strVerifiCode)");
        }

        string GetSMSVerifiCode()
        {
            //Try to call Java methods.
            try
            {
                AndroidJNI.AttachCurrentThread();

                args = new object[] { m_strHeader, m_strFooter };
                jvalue[] jargs = AndroidJNIHelper.CreateJNIArgArray(args);

                string str_VerifiCode = null;

                if (getJavaClassAndMethod())
                {
                    str_VerifiCode = AndroidJNI.CallStaticStringMethod(cls_JavaClass, jf_getVerifiCode, jargs);
                }

                AndroidJNIHelper.DeleteJNIArgArray(args, jargs);

                Debug.Log(string.Format("str_VerifiCode = {0}", str_VerifiCode));

                return str_VerifiCode;
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("GetSMSVerifiCode ex = {0}", e.Message));
                return null;
            }
        }

        bool getJavaClassAndMethod()
        {
            //Find SMS_Read.
            if (IntPtr.Zero != cls_JavaClass)
            {
                AndroidJNI.DeleteLocalRef(cls_JavaClass);
                cls_JavaClass = IntPtr.Zero;
            }
            cls_JavaClass = AndroidJNI.FindClass(JAR_CLASSPATH);
            if (IntPtr.Zero != cls_JavaClass)
            {
                Debug.Log("JNI Class found. find JNI Method....");

                //Find getVerifiCode();
                jf_getVerifiCode = AndroidJNI.GetStaticMethodID(cls_JavaClass, JAR_MATHOD_NAME, SIG_JAVASTRING);
                if (IntPtr.Zero != jf_getVerifiCode)
                {
                    Debug.Log(string.Format("JNI Method found. Start receive..."));
                    return true;
                }
                else
                {
                    Debug.Log("JNI Method not found...");
                    return false;
                }
            }
            else
            {
                Debug.Log("JNI Class not found...");
                return false;
            }
        }

    }
}
