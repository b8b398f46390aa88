/*
 * Serializable signal event whose constructor sets its message ID to 2003.
 */
using UnityEngine;
[System.Serializable]
public class ExchangeModelDataNetEvent : SingnaleNetEvent
{
    public ExchangeModelDataNetEvent()
    {
        ID = 2003;
    }
}
