using UnityEngine;
using Stores;
using UnityEngine.SceneManagement;
using CORE.Utilites;
using LitJson;

namespace CORE.Examples
{
    public class LoadingController : MonoBehaviour
    {
        public static LoadingController Instance;

        // Если режим дебага включен, то будет иметь смысл использовать
        // только после начала игры, т.к. в любом случае все данные грузятся из playerprefs
        // а зачем в ПФ в режиме дебага сохранять данные
        public bool IsDebugBuild;

        [SerializeField] private GameObject m_Analytics;

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            }

            if (IsDebugBuild)
            {
                Destroy(m_Analytics);
            }
        }

        private void Start()
        {
            Balance.InitData();
		
            string url = string.Empty;

            if (IsDebugBuild)
                url = "http://203.0.113.10/test/balance_debug.json";
            else
                url = "http://203.0.113.10/test/balance_android.json";

            RemoteDataGetter.Instance.Get(url,
                0,
                (hasConnection, answer, requestId) =>
                {
                    if (hasConnection && answer != string.Empty)
                    {
                        Balance.TryUpdateBalance(answer);
                    }

                    // Если произошла ошибка при полулении данных с сервера
                    // то данные уже подгружены, просто заново проинициализируем данные
                    Balance.InitData();
                });
        }
    }
}
