/*
 * Holds one upgradable stat: its id, name, level cap and value per level, with the level clamped
 * to the cap.
 */
using UnityEngine;

public class StatBase
{
    int _curLvl = 0;
    public int Id;
    public string Name;

    public int MaxLvl = 5;
    public float ValuePerLvl = 1f;      //значение на одном уровне

    //конструктор
    public StatBase(int id, string name, int maxLvl, float valuePerLvl)
    {
        Id = id;
        Name = name;
        MaxLvl = maxLvl;
        ValuePerLvl = valuePerLvl;
    }

    public int CurLvl
    {
        get { return _curLvl; }
        set
        {
            // Only the top is clamped: with MaxLvl 5, a value of 7 becomes 5, and negative values
            // pass through.
            if (value > MaxLvl) value = MaxLvl;          //закрепляем уровень
            _curLvl = value;
        }
    }
}
