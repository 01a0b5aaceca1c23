/*
 * Tracks per-field progress: how many dungeons each field spans, how many of them are cleared, and
 * whether the field has been opened by its condition field. Initialize builds one Field per
 * GameData entry, in list order, and calls Update, which resets and recomputes every field in that
 * same order. The lookups map dungeon ids to fields using the start and end ids stored in
 * GameData.
 */
using System.Collections.Generic;

public class FieldTable
{
    static List<Field> fieldList = new List<Field>();

    public class Field
    {
        public int id;
        /// <summary>
        /// Position in fieldList, used by GetNextField; it stays valid because fields are only
        /// appended, in Initialize.
        /// </summary>
        public int index;

        public int dungeonClearCount;
        public int dungeonMaxCount;

        public bool clear;
        public bool open;

        public void Reset()
        {
            dungeonClearCount = 0;
            dungeonMaxCount = 0;
            clear = false;
            open = false;
        }
    }

    public static void Initialize()
    {
        List<FieldData> dataList = GameData.instance.GetFieldDataList();

        for(int i = 0; i < dataList.Count; ++i)
        {
            Field newField = new Field();

            newField.index = i;
            newField.id = dataList[i].id;
            
            // Calling Initialize again without Clear appends a second copy of every field.
            fieldList.Add(newField);
        }

        Update();
    }

    public static void Clear()
    {
        fieldList.Clear();
    }

    public static void Update()
    {
        foreach(Field field in fieldList)
        {
            field.Reset();

            ClearSetting(field);

            // Opening reads the condition field's clear flag as it currently stands: a condition
            // field earlier in the list has its fresh value, while one later in the list still
            // holds the previous Update's value, which is false on first load.
            OpenSetting(field);
        }
    }

    static void ClearSetting(Field field)
    {
        FieldData data = GameData.instance.GetFieldData(field.id);

        if(data != null)
        {
            field.dungeonMaxCount = 0;

            int currentDungeonId = data.dungeonStartId;
            // The count follows the next-dungeon chain from the start id until it passes the end
            // id or reaches 0 or below; a chain 101, 102, 103, 104 with end id 103 counts 3.
            while(currentDungeonId <= data.dungeonEndId && currentDungeonId > 0)
            {
                currentDungeonId = Utility.GetNextDungeonId(currentDungeonId);
                field.dungeonMaxCount++;
            }

            for(int i = 0; i < GameInfo.dungeonClearList.Count; ++i)
            {
                DungeonClearInfo dungeonClearData = GameInfo.dungeonClearList[i];

                if(dungeonClearData.id >= data.dungeonStartId && dungeonClearData.id <= data.dungeonEndId)
                {
                    // Every clear record inside the id range counts, so duplicate records raise
                    // the count.
                    field.dungeonClearCount++;
                }
            }

            // A field with no dungeons and no clears is marked clear.
            field.clear = field.dungeonClearCount == field.dungeonMaxCount;
        }
    }

    static void OpenSetting(Field field)
    {
        FieldData data = GameData.instance.GetFieldData(field.id);

        if(data != null)
        {
            FieldData conditionData = GameData.instance.GetFieldData(data.conditionField);

            if(conditionData != null)
            {
                Field conditionField = FindFieldInfo(conditionData.id);

                if(conditionField != null)
                {
                    field.open = conditionField.clear;

                    return;
                }
            }
        }

        // With no condition field, or one that is not in the list, the field is open.
        field.open = true;
    }

    public static List<Field> GetFieldList()
    {
        return fieldList;
    }

    public static Field GetNextField(Field currentField)
    {

        // The last field has no next field, so null is returned.
        if(currentField != null && (currentField.index + 1) < fieldList.Count)
        {
            return fieldList[currentField.index + 1];
        }

        return null;
    }

    public static Field GetNextField(int id)
    {
        return GetNextField(FindFieldInfo(id));
    }

    public static bool IsFieldOpen(int dungeonId)
    {
        Field field = FindFieldInfo(GetDungeonIdToFieldId(dungeonId));

        if(field != null)
            return field.open;

        return false;
    }

    public static Field FindFieldInfo(int id)
    {
        return fieldList.Find((Field f) => { return f.id == id; });
    }

    public static Field GetFieldInfoByDungeonId(int dungeonId)
    {
        return FindFieldInfo(GetDungeonIdToFieldId(dungeonId));
    }

    public static int GetDungeonIdToFieldId(int dungeonId)
    {
        for(int i = 0; i < fieldList.Count; ++i)
        {
            FieldData fieldData = GameData.instance.GetFieldData(fieldList[i].id);

            if(dungeonId >= fieldData.dungeonStartId && dungeonId <= fieldData.dungeonEndId)
            {
                return fieldList[i].id;
            }
        }

        // 0 means no field's range holds the dungeon; IsFieldOpen then finds no field and returns
        // false.
        return 0;
    }

    public static int GetFieldIdToDungeonId(int fieldId, int index)
    {
        Field field = FindFieldInfo(fieldId);

        if(field != null)
        {
            FieldData data = GameData.instance.GetFieldData(fieldId);

            int dungeonId = data.dungeonStartId;
            for(int i = 0; i < field.dungeonMaxCount;i++)
            {
                // Steps index times along the chain from the start id, at most dungeonMaxCount
                // times; index 0 gives the start id and index 2 the id two steps along.
                if(i >= index)
                {
                    break;
                }

                dungeonId = Utility.GetNextDungeonId(dungeonId);
            }

            return dungeonId;
        }

        // An unknown field id gives 0.
        return 0;
    }
}
