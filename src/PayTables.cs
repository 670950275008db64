using System.Collections.Generic;

/// <summary>
/// The pay table of each slot level.
/// </summary>
public class PayTables
{
    public class PayTableVal
    {
        public int lineNum;
        // Symbol 1–10, then the run of 3, 4 or 5 from the left, gives the pay per unit of bet.
        public Dictionary<int, Dictionary<int, int>> pay;
        // Coins for a leading wild run of 1 to 5.
        public int[] wild;
        // Free spins for 3, 4 and 5 scatters, at those indices.
        public int[] freeSpins;
    }

    private Dictionary<int, PayTableVal> m_PayTables = new Dictionary<int, PayTableVal>();
    private static PayTables m_Instance;

    private PayTables()
    {
        m_PayTables[1] = CreatePayTable(new int[] { 2, 2, 3, 3, 5, 5, 10, 10, 15, 20 }, new int[] { 5, 5, 10, 10, 15, 20, 25, 30, 50, 75 },
            new int[] { 10, 15, 25, 30, 50, 60, 100, 125, 200, 500 }, new int[] { 0, 0, 50, 250, 1000 }, new int[] { 0, 0, 0, 5, 8, 10 });
        m_PayTables[2] = CreatePayTable(new int[] { 3, 3, 4, 4, 6, 8, 10, 12, 20, 25 }, new int[] { 6, 8, 10, 12, 20, 25, 30, 40, 60, 100 },
            new int[] { 15, 20, 30, 40, 60, 75, 120, 150, 250, 750 }, new int[] { 0, 0, 100, 500, 2000 }, new int[] { 0, 0, 0, 6, 8, 12 });
    }

    public static PayTables Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new PayTables();
            }

            return m_Instance;
        }
    }

    public PayTableVal GetPayTableVal(int slotLevel)
    {
        return m_PayTables[slotLevel];
    }

    private PayTableVal CreatePayTable(int[] pay3, int[] pay4, int[] pay5, int[] wild, int[] freeSpins)
    {
        PayTableVal val = new PayTableVal();
        val.lineNum = 20;
        val.pay = new Dictionary<int, Dictionary<int, int>>();
        for (int i = 0; i < pay3.Length; i++)
        {
            val.pay[i + 1] = new Dictionary<int, int>() { { 3, pay3[i] }, { 4, pay4[i] }, { 5, pay5[i] } };
        }
        val.wild = wild;
        val.freeSpins = freeSpins;
        return val;
    }
}
