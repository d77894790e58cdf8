using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Classe que gerencia os achievements.
/// </summary>
public class AchievementManager
{
    /// <summary>
    /// Instância do manager.
    /// </summary>
    private static AchievementManager instance;

    /// <summary>
    /// Achievement a ser exibido quando um achievement é desbloqueado.
    /// </summary>
    private Achievement current;

    /// <summary>
    /// Lista dos achievements.
    /// </summary>
    private Dictionary<int, Achievement> Achievements = new Dictionary<int, Achievement>();

    /// <summary>
    /// Inicializa uma nova instância da classe AchievementManager.
    /// </summary>
    private AchievementManager()
    {
        // Load runs inside the constructor, so the first access to Instance reads the XML and the
        // saved preferences.
        this.Load();
    }

    /// <summary>
    /// Obtém o total de achievements.
    /// </summary>
    public int Count
    {
        get
        {
            return this.Achievements.Count;
        }
    }

    /// <summary>
    /// Obtém o total de achievements desbloqueados.
    /// </summary>
    public int UnlockedCount { get; private set; }

    /// <summary>
    /// Obtém os achievements ordenados da menor ordem para a maior.
    /// </summary>
    public List<Achievement> AchievementsOrdered { get; private set; }

    /// <summary>
    /// Obtém a instância do AchievementManager.
    /// </summary>
    public static AchievementManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AchievementManager();
            }

            return instance;
        }
    }

    /// <summary>
    /// Carrega a listagem dos achievements a partir de um arquivo XML.
    /// </summary>
    public void Load()
    {
        // Reloading is skipped once any achievement is loaded, which keeps repeated calls from
        // adding duplicate keys.
        if (this.Count <= 0)
        {
            // UnlockedCount is counted here from saved state and then kept in step by
            // UnlockAchievement.
            this.UnlockedCount = 0;
            TextAsset textAchievements = (TextAsset)Resources.Load("Text/Achievements");
            XmlDocument xmlAchievements = new XmlDocument();
            xmlAchievements.LoadXml(textAchievements.text);
            XmlNode nodeRoot = xmlAchievements.SelectSingleNode("Achievements");

            // Every child node is read, comments included; a node that fails to parse gets Id -1
            // and is left out.
            foreach (XmlNode nodeAchievement in nodeRoot.ChildNodes)
            {
                Achievement achievement = new Achievement(nodeAchievement);
                if (achievement.Id < 0)
                {
                    continue;
                }

                // Dictionary.Add throws on a repeated id, which stops the rest of the load,
                // leaving AchievementsOrdered null.
                this.Achievements.Add(achievement.Id, achievement);

                // Contabiliza o total de achievements desbloqueados.
                if (!achievement.IsLocked)
                {
                    this.UnlockedCount += 1;
                }
            }

            // Ordena os achievements de acordo com o atributo ordem.
            this.AchievementsOrdered = new List<Achievement>(this.Achievements.Values);
            // The sort is ascending by Order, so the lowest order is shown first.
            this.AchievementsOrdered.Sort(new Comparison<Achievement>(this.CompareAchievement));
        }
    }

    /// <summary>
    /// Compara dois achievements a partir da sua ordem, que foi carregada a partir de um arquivo XML.
    /// </summary>
    /// <param name="x">Achievement x.</param>
    /// <param name="y">Achievement y.</param>
    /// <returns>Retorna zero se os Achievements forem iguais.</returns>
    private int CompareAchievement(Achievement x, Achievement y)
    {        
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }

            // Nulls sort before every achievement.
            return -1;
        }
        else
        {
            if (y == null)
            {
                return 1;
            }

            return x.Order.CompareTo(y.Order);
        }
    }

    /// <summary>
    /// Obtém o achievement a partir de um ID.
    /// </summary>
    /// <param name="id">ID do achievement a ser obtido.</param>
    /// <returns>Retorna o achievement de um determinado ID.</returns>
    public Achievement GetAchievement(int id)
    {
        Achievement achievement;
        // Returns null when the id is unknown.
        this.Achievements.TryGetValue(id, out achievement);
        return achievement;
    }

    /// <summary>
    /// Desbloqueia um achievement de um determinado ID.
    /// </summary>
    /// <param name="id">ID do achievement a ser desbloqueado.</param>
    public void UnlockAchievement(int id)
    {
        // Unknown ids and achievements that are already unlocked do nothing, so the count and
        // banner never repeat.
        if (this.Achievements.ContainsKey(id) && this.Achievements[id].IsLocked)
        {
            this.Achievements[id].Unlock();
            this.UnlockedCount += 1;
            // Every unlock creates a new banner object with its own state, so several banners can
            // overlap on screen.
            GameObject go = new GameObject("Achievement Banner");
            AchievementBanner banner = go.AddComponent<AchievementBanner>();
            banner.ShowAchievement(this.Achievements[id]);
        }
    }
}
