/*
 * Builds computer-driven karts: the constructor stores a kart index, recorded-run names and
 * whether the records come from an asset bundle, and every Build call passes those same values to
 * a new GoAIKart.
 */
using UnityEngine;
using KartGame.KartSystems;

public class GoAIKartBuilder : GoKartBuilder {

    private string[] recordName_;
    private int kartIndex_;
    private bool isRecordInAssetBundle_;

    public GoAIKartBuilder( int kartIndex, string[] recordname, bool isRecordInAssetBundle ) {
        this.recordName_ = new string[ recordname.Length ];
        for ( int i = 0 ; i < recordname.Length ; ++i ) {
            this.recordName_[ i ] = recordname[ i ];
        }
        this.recordName_ = recordname;
        this.kartIndex_ = kartIndex;
        this.isRecordInAssetBundle_ = isRecordInAssetBundle;
    }

    public override GoKart Build() {
        return new GoAIKart( this.kartIndex_, this.recordName_
                , this.isRecordInAssetBundle_ );
    }
}
