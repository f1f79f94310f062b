using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 排行榜数据：请求排行服务器（Config.ServerUrl），在协程里等回复，填进回调对象并触发事件
/// </summary>
public class DataManager : MonoBehaviour
{
    private static DataManager dataManager = null;
    public static DataManager Instance
    {
        get
        {
            if (dataManager == null)
            {
                dataManager = new GameObject("DataManager").AddComponent<DataManager>();
            }
            return dataManager;
        }
    }
    private static readonly HttpClient client = new HttpClient();
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    void Awake()
    {
        DontDestroyOnLoad(this);
        dataManager = this;
    }
    //上传玩家记录，回复自己的记录和排名
    public void UpLoadLevelData(string id, int level, float gameTime, int deadTimes, LevelDataCallBack callBack)
    {
        LevelData data = new LevelData { ID = id, Level = level, GameTime = gameTime, DeadTimes = deadTimes };
        string json = JsonSerializer.Serialize(data, options);
        StartCoroutine(Request(() => client.PostAsync(Config.ServerUrl + "upload", new StringContent(json, Encoding.UTF8, "application/json")),
            answer => SetSelf(answer, callBack)));
    }
    //按名字查询玩家的记录和排名
    public void GetLevelByID(string id, LevelDataCallBack callBack)
    {
        StartCoroutine(Request(() => client.GetAsync(Config.ServerUrl + "player/" + Uri.EscapeDataString(id)),
            answer => SetSelf(answer, callBack)));
    }
    //前十名（与玩家的等级无关，level只是调用方传来的）
    public void GetTopTenLevelData(int level, LevelDataCallBack callBack)
    {
        StartCoroutine(Request(() => client.GetAsync(Config.ServerUrl + "topten"),
            answer => callBack.SetTopTen(JsonSerializer.Deserialize<List<LevelData>>(answer, options))));
    }
    //玩家人数，拿不到时为-1
    public void GetLevelPlayerCount(CountDataCallBack callBack)
    {
        StartCoroutine(Request(() => client.GetAsync(Config.ServerUrl + "count"),
            answer => callBack.SetCount((int)JsonNode.Parse(answer)["count"]), () => callBack.SetCount(-1)));
    }

    private void SetSelf(string answer, LevelDataCallBack callBack)
    {
        JsonNode node = JsonNode.Parse(answer);
        callBack.SetSelf(node["self"]?.Deserialize<LevelData>(options), (int)node["ranking"]);
    }
    /// <summary>
    /// 等请求完成（每帧查看一次），成功时把回复交给answer，失败时警告一次并调用failed
    /// </summary>
    private IEnumerator Request(Func<Task<HttpResponseMessage>> send, Action<string> answer, Action failed = null)
    {
        Task<string> task = Read(send);
        while (!task.IsCompleted)
        {
            yield return null;
        }
        if (task.Status != TaskStatus.RanToCompletion)
        {
            Debug.LogWarning("Ranking server request failed: " + task.Exception?.GetBaseException().Message);
            failed?.Invoke();
            yield break;
        }
        answer(task.Result);
    }
    private static async Task<string> Read(Func<Task<HttpResponseMessage>> send)
    {
        HttpResponseMessage response = await send();
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }
}
