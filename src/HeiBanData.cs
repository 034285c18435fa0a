/*
 * Holds shared app state in one lazily created instance reached through Data; ARTarget reads
 * SaoMiao to decide whether to show its message when a model already exists.
 */
using UnityEngine;

public class HeiBanData
{
    private static HeiBanData _data;

    public bool Suosi = false;

    private bool _saomiao = false;

    public int Num = 10;

    public TankChange TankChange;
    public PZUI PZUi;

    public static HeiBanData Data
    {
        get
        {
            if (_data == null)
                _data = new HeiBanData();
            return _data;
        }
    }

    public bool SaoMiao
    {
        get
        {
            return _saomiao;
        }

        set
        {
            _saomiao = value;
        }
    }
}
