/*
 * Player holds a profile with a main, second and third name, country and age, plus ranking, point
 * and head-to-head numbers. Each constructor replaces the field-initialized name. The
 * parameterless constructor fills fixed defaults. It encodes a default AvatarInfo only when
 * GameManager.instance exists; otherwise encodedAvatar stays null.
 */
using UnityEngine;

[System.Serializable]
public class Player
{
    public Name name = new Name("Rafael", "Nadal"); // default info
    public Country country;
    public int age;

    public Name name1;
    public Name name2;
    public Country country1;
    public Country country2;
    public int age1;
    public int age2;
    public int point;
    public string encodedAvatar;
    public float tennisLevel;
    public int orginalPosition;
    public int previousRank;
    public int h2hWin;
    public int h2hLose;
    public int pointAward;

    public Name nameFemale;
    public Country countryFemale;
    public PlayerDevelopment development;
    public int maxRank;
    public int minRank;

    public Player(Name name_, Country nationality_, int age_, int point_, string myAvatar)
    {
        name = name_;
        country = nationality_;
        age = age_;
        point = point_;
        encodedAvatar = myAvatar;
    }

    public Player()
    {
        name = new Name("Rafael", "Nadal");
        country = Country.Africa;
        age = 25;
        point = 230;

        AvatarInfo tmp = new AvatarInfo();
        if (GameManager.instance != null)
            encodedAvatar = GameManager.instance.EncodeAvatar(tmp);
    }
    /// <summary>
    /// The Name objects are shared by reference because Name is a class. nameFemale, countryFemale,
    /// development, pointAward, maxRank and minRank are not copied and keep their defaults.
    /// </summary>
    public Player(Player p)
    {
        name = p.name;
        country = p.country;
        age = p.age;
        name1 = p.name1;
        country1 = p.country1;
        age1 = p.age1;
        name2 = p.name2;
        country2 = p.country2;
        age2 = p.age2;
        point = p.point;
        encodedAvatar = p.encodedAvatar;
        tennisLevel = p.tennisLevel;
        orginalPosition = p.orginalPosition;
        previousRank = p.previousRank;
        h2hWin = p.h2hWin;
        h2hLose = p.h2hLose;
    }

    public void RandomIdentify()
    {
    }
}
