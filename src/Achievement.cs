using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// Armazena os dados referentes a um achievement.
/// </summary>
public class Achievement
{
    /// <summary>
    /// Inicializa uma nova instância da classe Achievement.
    /// </summary>
    /// <param name="achievementNode">Nó da árvore que descreve um achievement.</param>
    public Achievement(XmlNode achievementNode)
    {
        // Any failure while reading the node (a comment, or an achievement missing a field) is
        // logged and sets Id to -1, so that AchievementManager.Load leaves the node out.
        try
        {
            this.Id = int.Parse(achievementNode.Attributes["id"].Value);
            this.Order = int.Parse(achievementNode.Attributes["order"].Value);
            this.Name = achievementNode["Name"].InnerText;
            this.Description = achievementNode["Description"].InnerText;
            // Resources.Load returns null when no asset exists at the path, so Icon and LockedIcon
            // can be null and callers must check them.
            this.Icon = (Texture2D)Resources.Load(achievementNode["Icon"].InnerText);
            this.LockedIcon = (Texture2D)Resources.Load(achievementNode["LockedIcon"].InnerText);
            this.Sound = (AudioClip)Resources.Load(achievementNode["Sound"].InnerText, typeof(AudioClip));
            // A key that was never saved reads as locked; only Unlock ever writes false under this
            // key.
            this.IsLocked = PlayerPrefsX.GetBool("Achievement" + this.Id, true);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            this.Id = -1;
        }
    }

    /// <summary>
    /// Obtém ou define o id do achievement.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Obtém ou define a ordem em que os achievements são exibidos.
    /// </summary>
    public int Order { get; set; }

    /// <summary>
    /// Obtém ou define o nome do achievement.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Obtém ou define a descrição do achievement.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Obtém o ícone do achievement.
    /// </summary>
    public Texture2D Icon { get; private set; }

    /// <summary>
    /// Obtém o ícone do achievement quando está bloqueado.
    /// </summary>
    public Texture2D LockedIcon { get; private set; }

    /// <summary>
    /// Obtém ou define um audio clip do achievement.
    /// </summary>
    public AudioClip Sound { get; set; }

    /// <summary>
    /// Obtém se o achievement está bloqueado.
    /// </summary>
    public bool IsLocked { get; private set; }

    /// <summary>
    /// Desbloqueia o achievement.
    /// </summary>
    public void Unlock()
    {
        this.IsLocked = false;
        // The key must match the one read in the constructor, "Achievement" followed by the id, or
        // the unlock will not survive a restart.
        PlayerPrefsX.SetBool("Achievement" + this.Id, false);
    }
}
