/*
 * Handles the tokkou button for one gasha. SetGashaTokkouInfo stores the gasha id and type and
 * passes them to ExternalData. ClickTokkouButton reads ExternalData's tokkou list for the stored
 * type and keeps only the stage-linked tokkou characters this gasha lists. It then stores that
 * list on ExternalData and opens the character list, or a notice dialog when nothing matches.
 * Before SetGashaTokkouInfo runs, the click uses type None and id 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GashaTokkouButton : MonoBehaviour
{
    private SelectGashaData.GashaType gashaType = SelectGashaData.GashaType.None;
    private uint gashaId;

    private ExternalData ed => SingleObject<ExternalData>.instance;

    private CommonManager cm => SingleObject<CommonManager>.instance;

    private NetworkManager nm => SingleObject<NetworkManager>.instance;

    public void SetGashaTokkouInfo(uint argGashaId, SelectGashaData.GashaType argGashaType)
    {
        gashaId = argGashaId;
        gashaType = argGashaType;
        List<uint> valueList = new List<uint>();
        switch (gashaType)
        {
            case SelectGashaData.GashaType.Rare:
            case SelectGashaData.GashaType.Event:
            case SelectGashaData.GashaType.Stepup:
                // Master data is keyed by the gasha id as a string.
                if (nm.startUpData.m_gasha_rare.ContainsKey(gashaId.ToString()))
                {
                    valueList = nm.startUpData.m_gasha_rare[gashaId.ToString()].GetTokkouCharaIds();
                }
                break;
            case SelectGashaData.GashaType.DailyFree:
            case SelectGashaData.GashaType.Ticket:
                break;
        }
        ed.SetGashaTokkouInfo(gashaId, gashaType);
    }

    public void ClickTokkouButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        List<ExternalData.TokkouCharaWithStage> list = new List<ExternalData.TokkouCharaWithStage>();
        Dictionary<uint, ExternalData.GashaEmissionTokkouInfo> gashaTokkouList = ed.GetGashaTokkouList(gashaType);
        // An id missing from the list, or one with no tokkou, leaves the list empty, which leads
        // to the notice dialog.
        if (gashaTokkouList.ContainsKey(gashaId) && gashaTokkouList[gashaId].IsExistTokkou())
        {
            List<ExternalData.TokkouCharaWithStage> tokkouCharaList = ed.GetTokkouStageInChara();
            foreach (ExternalData.TokkouCharaWithStage item in tokkouCharaList)
            {
                if (gashaTokkouList[gashaId].IsContainIdTokkouChara(item.unit.id))
                {
                    list.Add(item);
                }
            }
        }
        // The filtered list replaces the previous one on ExternalData even when it is empty.
        ed.gashaTokkouCharas = list;
        if (ed.gashaTokkouCharas.Count > 0)
        {
            cm.OpenTokkouGashaCharaListWithStage(gashaType, gashaId, true);
        }
        else
        {
            // The dialog callback only closes the dialog.
            SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NotExistEmissionTokkou, delegate (Action closeDialog)
            {
                closeDialog();
            });
        }
    }
}
