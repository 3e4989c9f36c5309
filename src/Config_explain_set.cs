/*
 * Switches a help panel's text by a topic key passed from UI buttons. The topics are note kinds,
 * the purchasable currency, team building, partner choice, practice play, score items, timing, the
 * tune mode and the battle mode. Each key has one fixed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Config_explain_set : MonoBehaviour
{
    public Text explain_text;
        public void OnSelect(string type)
    {
        // A key with no case leaves the current text as it is, and keys must match exactly,
        // including letter case.
        switch (type)
        {
            case "note":
                explain_text.text = "青色のシングルノーツはタップすることで演奏できます。\n緑色のホールドノーツは最後まで押し続けることで演奏できます。\n黄色のスライドノーツは、押し続けながら指をスライドすることで演奏できます。";
                break;
            case "otodama":
                explain_text.text = "STOREにて購入することができ、そのオトダマを使って下記のことができます。\n・新しいステージ（楽曲）を解放する。\n・アイテムを購入する。";
                break;
            case "brirolio_org":
                explain_text.text = "連れて行くオトガミを最大5匹まで選び、編成を組むことができます。そして楽曲をプレイするとき、編成の中のオトガミを1匹連れていくことができます。連れていったオトガミは楽曲クリア後に経験値が手に入り、育てることが可能です。";
                break;
            case "partner":
                explain_text.text = "オトガミを1匹プレイヤーのパートナーにすることができ、パートナーにしたオトガミがプレイヤーのアイコンとなります。好きなオトガミをパートナーにして、ランキングで自慢しよう！";
                break;
            case "play":
                explain_text.text = "楽曲を練習するためのモードです。練習なのでLife(スタミナ）は消費しません。\nクリアすることで経験値が手に入り、プレイヤーのランクと、連れて行ったオトガミのレベルが上昇します。";
                break;
            case "score":
                explain_text.text = "TUNEモードとBATTLEモードで手に入れることができる、オトガミを生み出すためのアイテムです。オトガミのかけらを消費し、演奏することで楽譜からオトガミを生み出すことができます。消費するかけらは、そのオトガミの強さによって変わり、たくさんかけらを消費して生み出したオトガミは、同じオトガミでも強さが異なります。";
                break;
            case "timing":
                explain_text.text = "プレイヤーの感覚に合わせて、ノーツを演奏するタイミングを調節することができます。また、プレイする端末によっても多少のズレが発生する可能性があるので、最初に設定をすることをお勧めします。";
                break;
            case "tune":
                explain_text.text = "野生のオトガミを調律し、そのオトガミを生み出す楽譜を手にいれるモードです。難易度ごとに消費するLife（スタミナ）が異なり、楽曲の途中でリトライはできません。またオトガミのかけらもこのモードで手に入れることができます。";
                break;
            case "battle":
                // The battle text is split by line breaks into sections on opponents, the win
                // rule, skills, rewards and drops.
                explain_text.text = "敵オトガミとのバトル（CPU戦）となります。\n難易度ごとに消費するLife（スタミナ）が異なり楽曲の途中でリトライはできません。\n\n・相手のオトガミ\nボスステージは固定、通常ステージはランダムとなります。\n\n・勝利条件\n終了時にHPゲージを相手側に押し込めば勝利となります。\n強化したオトガミほど有利にバトルを進める事ができます。\n\n・スキル\nバトル中でスキルゲージが満タンになったとき、オトガミアイコンをタッチすると発動できます。\n\n・報酬条件（通常）\nバトル勝利し、ミッション達成することで報酬を獲得できます。\n\n・報酬条件（ボス）\nバトル勝利することで楽譜を獲得できます。\n*レアドロップ\n\n・報酬\n難易度が高いほど、強いオトガミの楽譜を獲得できます。";
                break;
            case "status":
                // The "status" key empties the panel instead of showing a text.
                explain_text.text = "";
                break;
        }
    }
}
