/*
 * Tracks aggro toward one actor as short-lived entries taken from a shared pool. Each entry lasts
 * 20 seconds, and Update rebuilds aggroPoint as the sum of the live entries.
 */
using System.Collections.Generic;

public class TargetInfo
{
    public class Aggro
    {
        public float lifeTime = 0.0f;
        public int value = 0;
    }

    private static ObjectPool<Aggro> aggroPool = new ObjectPool<Aggro>(() => { return new Aggro(); });

    public ServerActor actor = null;
    public int aggroPoint = 0;
    private List<Aggro> aggroList = new List<Aggro>();

    public TargetInfo(ServerActor target)
    {
        actor = target;
    }

    public void AddAggro(int value)
    {
        Aggro aggro = aggroPool.GetObject();
        aggro.lifeTime = 20;
        aggro.value = value;
        aggroList.Add(aggro);
    }

    public void Update(float deltaTime)
    {
        aggroPoint = 0;

        // The loop walks backwards so that RemoveAt does not skip entries. For example, values 5
        // and 3 give 8 until both expire 20 seconds later, and then 0.
        for (int i = aggroList.Count - 1; i > -1; --i)
        {
            Aggro aggro = aggroList[i];
            aggro.lifeTime -= deltaTime;

            if (aggroList[i].lifeTime <= 0.0f)
            {
                aggroList.RemoveAt(i);
                aggroPool.PutObject(aggro);
            }
            else
            {
                aggroPoint += aggro.value;
            }
        }
    }
}
