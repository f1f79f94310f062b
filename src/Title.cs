using UnityEngine;

public class Title : MonoBehaviour
{
    [SerializeField]
    private GameObject title_zh;
    [SerializeField]
    private GameObject title_en;

    // Use this for initialization
    void Start()
    {
        // Exactly one of the two titles is active. Any language other than Chinese shows the
        // English one.
        title_zh.SetActive(Config.languageType == LanguageType.Chinese);
        title_en.SetActive(!(Config.languageType == LanguageType.Chinese));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
