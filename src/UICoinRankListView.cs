/*
 * Fills the rank list with coin ranking data and calls the callback only after the data arrives.
 */
using System;

public class UICoinRankListView : RankListView {

    protected override void getData(Action cb)
    {
        GameCenterManager.GetInstance().RequestCoinRankData(x => {
            this.datas = x;
            cb();
        });
    }
}
