/*
 * A static sound driver built on three Unity AudioSources: one for sound effects, a clone of it
 * for voices, and the main camera's source for looping BGM. Clips are held by number in
 * audio_data, with their names and kinds registered in audio_name. Slots below SeMax hold SE and
 * BGM, and slots from SeMax to SeMax2 hold voices. snd_init must run first because it finds the
 * sources; tables are then registered and loaded. Step methods (snd_drv_ctrl, bgm_req_ctrl,
 * jingle_play_chk, voice_play_chk) count down the start-up wait, finish BGM switches, fade BGM
 * volume and restore BGM after a jingle or voice.
 */
using System;
using UnityEngine;


namespace Velroren
{
    //  自作サウンドドライバ
    public class SndDrv
    {
        /// <summary>
        /// Holds the loaded clips. The SE/BGM range is filled by snd_table_trans and bgm_req_proc,
        /// and the voice range by voi_trans.
        /// </summary>
        public static AudioClip[] audio_data = new AudioClip[Glb.Def.SeMax2];	//  オーディオデータ
        /// <summary>
        /// Holds the clip index playing on each channel, or -1 when idle. bgm_req_proc sets the BGM
        /// entry and se_stop clears it.
        /// </summary>
        public static int[] play_snd_no = new int[Glb.Def.ChMax];              //	チャンネルごとの再生中番号
        public static AudioSource audio_se;                                    //  唯一のサウンドソース
        public static AudioSource audio_voice;                                 //  唯一のボイスソース
        public static AudioClip	voice_data = null;                             //	wav
        public static AudioTable[] audio_name = new AudioTable[Glb.Def.SoundFileMax];//	オーディオ名登録
        /// <summary>
        /// Stays 0 until snd_init has run once. After that, snd_init does nothing.
        /// </summary>
        public static int init_flg = 0;

        public static int ch_se_cnt = 0;

        /// <summary>
        /// bgm_vol is the target BGM volume and now_bgm_vol is the value being faded toward it by
        /// bgm_req_ctrl. bgm_vol_bk keeps the BGM volume saved while a jingle or voice ducks the
        /// BGM; a nonzero value means a restore is still pending.
        /// </summary>
        public static float se_vol = 1;
        public static float bgm_vol = 1;
        public static float now_bgm_vol = 1;
        public static float voice_vol = 1;
        public static float bgm_vol_bk = 0;

        /// <summary>
        /// jingle_time_start is the realtimeSinceStartup at which a ducking jingle began, with 0
        /// meaning no jingle. jingle_time_end holds the jingle's clip length in seconds, not an end
        /// time.
        /// </summary>
        public static float jingle_time_start = 0;
        public static float jingle_time_end = 0;

        /// <summary>
        /// Counts down in snd_drv_ctrl. While it is above 0, se_req drops requests, bgm_req_proc
        /// defers its request into resume_no, and se_stop ignores non-negative channels.
        /// </summary>
        public static int req_wait = 0;
        /// <summary>
        /// While this is nonzero, snd_drv_ctrl, se_req and bgm_req_proc return at once, and se_stop
        /// ignores non-negative channels.
        /// </summary>
        public static int pause_flg = 0;
        /// <summary>
        /// Holds the BGM index to start once req_wait reaches 0, or -1 for none.
        /// </summary>
        public static int resume_no = -1;
        /// <summary>
        /// Holds the BGM most recently started by bgm_req_proc, so that bgm_req can ignore a repeat
        /// request. se_stop resets it.
        /// </summary>
        public static int old_bgm_no = -1;
        /// <summary>
        /// snd_table_release sets this when its mode is nonzero, and snd_table_trans then reloads
        /// just that BGM clip and resets it to -1.
        /// </summary>
        public static int release_bgm_no = -1;
        public static int last_snd_no = -1;
        public static int req_now_bgm = -1;
        /// <summary>
        /// bgm_req_stop_wait counts calls before a pending switch runs, and bgm_req_stop_wait_no
        /// holds that pending BGM index, or -1.
        /// </summary>
        private static int bgm_req_stop_wait = 0;
        private static int bgm_req_stop_wait_no = -1;

        /// <summary>
        /// Keeps the text of the last exception caught while loading; it is only stored.
        /// </summary>
        private static string err_msg;


        private static void Start()
        {
            snd_init();
                     
        }

        private void Update()
        {
        }

        //	
        public static void snd_drv_pause(int mode)
        {
            pause_flg = mode;
        }

        //
        public static void snd_resume(int bgm_no, int wait)
        {
            // Nothing plays here; the BGM is queued for snd_drv_ctrl. For example, with wait 3,
            // the third call of snd_drv_ctrl brings req_wait to 0 and calls bgm_req(bgm_no).
            req_wait = wait;
            resume_no = bgm_no;
        }

        //	
        public static void snd_drv_ctrl()
        {
            // The countdown is frozen while paused, so a queued resume waits until the pause is
            // lifted.
            if (pause_flg != 0)
            {
                return;
            }

            if (req_wait > 0)
            {
                req_wait--;
            }

            // The queued BGM starts once on the call where the count reaches 0 and is then
            // cleared, so later calls do nothing.
            if (req_wait == 0)
            {
                if (resume_no != -1)
                {
                    bgm_req(resume_no);
                    resume_no = -1;
                }
                return;
            }
        }

        //	オーディオ初期化
        //	すべてのオーディオの領域をNULLで初期化する
        public static void snd_init()
        {
            if (init_flg == 0)      //  最初の一回しか通さない
            {
                init_flg = 1;       //  再初期化不可能に

                ch_se_cnt = 0;
                int i;

                // Every channel starts idle.
                for (i = 0; i < Glb.Def.ChMax; i++)
                {
                    play_snd_no[i] = -1;
                }


                for (i = 0; i < Glb.Def.SeMax2; i++)
                {
                    audio_data[i] = null;	//		オーディオへのポインタをNULLに
                    audio_name[i] = null;	//		オーディオ名登録をNULLに
                }

                // Start-up hold: until snd_drv_ctrl has been called five times, SE requests are
                // dropped and BGM requests are queued.
                req_wait = 5;


                {
                    // The SE source is the AudioSource on the "SEObject" child of the base camera.
                    // A clone placed under the same parent and at the same position supplies the
                    // voice source, so voices and effects can play at the same time.
                    GameObject obj = Glb.Wk.base_camera.GetComponent<Transform>().Find("SEObject").gameObject;
                    audio_se = obj.GetComponent<AudioSource>();
                    GameObject n_obj;
                    n_obj = UnityEngine.Object.Instantiate(obj);
                    //親オブジェクトをつける
                    n_obj.transform.parent = obj.transform.parent;
                    n_obj.transform.position = obj.transform.position;
                    audio_voice = n_obj.GetComponent<AudioSource>();
                }
                voice_data = null;
                bgm_vol_bk = 0;
                jingle_time_start = 0;
                jingle_time_end = 0;

            }
        }

        //  テーブルを記録開始位置から登録する
        //  st,edが共に0なら配列全体を登録する
        public static void snd_table_set(AudioTable[] audio_tbl, int record_start, int st, int ed)
        {
            // When st and ed are both 0, the whole table is registered.
            if (st == 0 && ed == 0)
            {
                st = 0;
                ed = audio_tbl.Length;
            }
      
            // Copying stops at ed or when the destination reaches SeMax, so voice slots are never
            // written here. For example, record_start = SeMax-2 with five entries copies only two
            // of them.
            for (; st < ed && record_start < Glb.Def.SeMax; record_start++, st++)
            {
                audio_name[record_start] = audio_tbl[st];
            }

        }

        //  
        public static void voi_table_set(AudioTable[] audio_tbl, int idx, int num)
        {
            int i = 0;
            while (i < num)
            {
                // The same index is used for source and destination, so audio_tbl must hold each
                // entry at its final slot number.
                audio_name[idx] = audio_tbl[idx];
                i++;
                idx++;
            }
        }

        //
        //  登録されたSEをリソースから読み込む
        //
        public static void snd_table_trans()
        {
            int i;

            // Only the SE range is scanned. Entries of the SE kind are loaded here, while other
            // kinds wait for bgm_req_proc, except the one BGM marked in release_bgm_no. An
            // exception skips that slot, and the loop goes on.
            for (i = 0; i < Glb.Def.SeMax; i++)
            {
                if (audio_name[i] != null)		//  音声ファイルの場所が登録されていたら
                {
                    try
                    {
                        if (audio_name[i].flg != AudioTable.AFLG_NULL)
                        {
                            if (audio_name[i].flg == AudioTable.AFLG_SE)
                            {
                                //  配列にAudioclipを登録
                                audio_data[i] = Resources.Load(audio_name[i].name) as AudioClip;
                            }

                            else if ((release_bgm_no != -1) && (release_bgm_no == i))
                            {
                                audio_data[i] = Resources.Load(audio_name[i].name) as AudioClip;
                                release_bgm_no = -1;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        err_msg = e.ToString();
                    }
                }
            }
        }

        //	
        //  mode が0ならdata配列を全部空にする
        //
        public static void snd_table_release(int mode)
        {
            // With mode 0, every loaded clip in the SE range is unloaded and unused assets are
            // then swept. Any other mode unloads nothing and only records in release_bgm_no the
            // highest loaded slot whose kind is BGM, since later matches overwrite earlier ones.
            for (int i = 0; i < Glb.Def.SeMax; i++)
            {
                if (audio_data[i] != null)
                {
                    if ((audio_name[i].flg == AudioTable.AFLG_BGM) && (mode != 0))
                    {
                        release_bgm_no = i;
                    }

                    if (mode == 0)
                    {
                        Resources.UnloadAsset(audio_data[i]);
                        audio_data[i] = null;
                    }
                }
            }

            if (mode == 0)
            {
                Resources.UnloadUnusedAssets();
            }
        }

        //  登録されたボイスを読み込む
        public static void voi_trans()
        {
            int i;
            AssetBundle audio_bundle = null;
            string bvoice_bundle;


            // With no game_system, or when the bundle file is missing, audio_bundle stays null and
            // all voices come from Resources.
            bvoice_bundle = string.Empty;
            if (Glb.Wk.game_system != null)
            {
                bvoice_bundle = Glb.Wk.game_system.get_bvoice_bundle_name();
            }

            if (System.IO.File.Exists(bvoice_bundle))
            {
                audio_bundle = AssetBundle.LoadFromFile(bvoice_bundle);
            }

            // Only voice slots are handled. A clip already held is unloaded before the new load.
            // Voices of the SE kind come from the bundle when it is open, and every other case
            // comes from Resources.
            for (i = Glb.Def.SeMax; i < Glb.Def.SeMax2; i++)
            {
                if (audio_name[i] != null)
                {
                    //  配列に登録されていたら
                    try
                    {
                        if (audio_name[i].flg != AudioTable.AFLG_NULL)
                        {
                            //  Audioclipが実際に格納されているか
                            if (audio_data[i] != null)
                            {
                                //  NULLじゃなければ
                                Resources.UnloadAsset(audio_data[i]);
                                audio_data[i] = null;
                            }
                            if (audio_name[i].flg == AudioTable.AFLG_SE)
                            {
                                if (audio_bundle != null)
                                {
                                    //  バンドル読み込み
                                    audio_data[i] = audio_bundle.LoadAsset(audio_name[i].name) as AudioClip;
                                }
                                else
                                {
                                    //  resource
                                    audio_data[i] = Resources.Load(audio_name[i].name) as AudioClip;
                                }
                            }
                            else
                            {
                                //  resource
                                audio_data[i] = Resources.Load(audio_name[i].name) as AudioClip;
                            }
                            // The name is cleared after loading, so a later voi_trans call skips
                            // this slot unless the slot is registered again.
                            audio_name[i] = null;
                        }
                    }
                    catch (Exception e)
                    {
                        err_msg = e.ToString();
                    }
                }
            }
            if (audio_bundle != null)
            {
                // Passing false releases the bundle while keeping the clips already loaded from
                // it.
                audio_bundle.Unload(false);
            }
        }

        //  名前を指定してボイスを読み込む
        public static void voi_trans_name(string name)
        {
            try
            {
                // The single clip loaded here goes into voice_data, which voice_req plays for the
                // values -1 and -2 and which voice_stop and voice_play_chk unload.
                voice_data = null;

                //  アンロード要求
                GSYS.res_unload_req_flg = 1;
                //  resource
                voice_data = Resources.Load(name) as AudioClip;
            }
            catch (Exception e)
            {
                err_msg = e.ToString();
            }
        }

        //  配列の中のデータと名前の割り当てを消去
        public static void snd_dat_release(int idx)
        {
            // Only the references are dropped; the clip is not unloaded with UnloadAsset.
            if (audio_data[idx] != null || audio_name[idx] != null)
            {
                audio_name[idx] = null;
                audio_data[idx] = null;
            }
        }

        //  チャンネルを開放
        //	チャンネルの再生中の曲があったら停止
        //
        public static void se_stop(int ch)
        {
            // A negative ch requests a forced stop that skips the pause and start-up checks. It is
            // decoded as -ch-1, so -1 means channel 0 and -4 means channel 3.
            if ((pause_flg != 0) && (ch >= 0))
            {
                return;
            }

            if ((req_wait > 0) && (ch >= 0))
            {
                // During the start-up wait, stopping the BGM cancels any queued resume.
                if (ch == AudioTable.CH_BGM)
                {
                    resume_no = -1;
                }
                return;
            }
            //  引数のチャンネルを止める
            if (ch < 0)
            {
                ch = ch * (-1) - 1;
            }
            else
            {
                // An ordinary BGM stop also cancels a pending BGM switch.
                if ((bgm_req_stop_wait_no != -1) && (ch == AudioTable.CH_BGM))
                {
                    bgm_req_stop_wait_no = -1;
                }
            }


            //  引数チャンネルが再生中なら
            if (play_snd_no[ch] != -1)
            {
                //  止める番号
                int no = play_snd_no[ch];
                play_snd_no[ch] = -1;

                // Resetting this lets the same BGM be requested again afterwards.
                old_bgm_no = -1;

                //  引数がBGMであれば
                if (ch == AudioTable.CH_BGM)
                {
                    req_now_bgm = -1;

                    // The main camera source is muted and stopped. The loop below then polls
                    // isPlaying up to ten times, with GSYS.Sleep(20) between checks.
                    if (Glb.Wk.main_camear.GetComponent<AudioSource>().isPlaying)
                    {
                        Glb.Wk.main_camear.GetComponent<AudioSource>().volume = 0;
                        Glb.Wk.main_camear.GetComponent<AudioSource>().Pause();
                        Glb.Wk.main_camear.GetComponent<AudioSource>().Stop();
                    }
                    int i = 0;
                    for (; ((i < 10) && (Glb.Wk.main_camear.GetComponent<AudioSource>().isPlaying)); i++)
                    {
                        GSYS.Sleep(20);
                    }

                    Glb.Wk.main_camear.GetComponent<AudioSource>().clip = null;

                    //  読み込んでる曲がSEだったら解放しない
                    if (audio_name[no].flg != AudioTable.AFLG_SE)
                    {
                        Resources.UnloadAsset(audio_data[no]);
                        audio_data[no] = null;
                        Resources.UnloadUnusedAssets();
                    }
                }
            }
            // All effects share audio_se, so stopping any non-BGM channel stops every effect.
            // Zeroing jingle_time_end while the start time stays set makes jingle_play_chk begin
            // restoring the BGM on its next call.
            if (ch != AudioTable.CH_BGM)
            {
                jingle_time_end = 0;
                audio_se.Stop();
            }
        }

        //  再生
        //  引数の番号の音を再生
        //  ch が3ならジングルとしてBGMを一時的に消音する
        public static void se_req(int no, int ch)
        {
            if (pause_flg != 0)
            {
                return;
            }

            if (req_wait > 0)
            {
                return;
            }

			// The request is a no-op when the clip is not loaded. The channel number is not
			// recorded in play_snd_no.
			if (audio_data [no] != null) {
				switch (ch) {
				    // Channel 3 is a jingle. If BGM is playing, the start time and clip length are
				    // recorded, bgm_vol is saved in bgm_vol_bk, and the BGM is muted until
				    // jingle_play_chk fades it back in.
				    case 3:
                            jingle_time_start = 0;
					        jingle_time_end = 0;
					        if (Glb.Wk.main_camear.GetComponent<AudioSource> ().isPlaying) {
                                jingle_time_start=Time.realtimeSinceStartup;
						        jingle_time_end=audio_data [no].length;
						        bgm_vol_bk = bgm_vol;
						        Glb.Wk.main_camear.GetComponent<AudioSource> ().volume = 0;
						    }
					        break;
					    default:
					        break;
				}

				audio_se.volume = se_vol;
                    // PlayOneShot lets several effects overlap on the single SE source.
                    audio_se.PlayOneShot(audio_data[no]);
			}
		}

        //  戻り値は現在BGM再生中の番号
        public static int get_now_bgm()
        {
            return req_now_bgm;
        }


        //	セットして,次のＢｇｍを準備
        public static void bgm_req(int no)
        {
            // A request for the BGM that is already pending or already playing is ignored.
            if ((bgm_req_stop_wait_no == no) || (old_bgm_no == no))
            {
                return;
            }

            // With no switch pending, the current BGM is stopped first. The wait is then set to 0
            // below, so bgm_req_ctrl starts the new BGM within this same call.
            if ((bgm_req_stop_wait == 0) && (bgm_req_stop_wait_no == -1))
            {
                bgm_req_stop_wait = 6;
                se_stop(AudioTable.CH_BGM);
            }
            bgm_req_stop_wait_no = no;
            bgm_req_stop_wait = 0;
            bgm_req_ctrl();
        }

        //	
        public static void bgm_req_ctrl()
        {
            // A pending switch runs once its wait reaches 0, and the pending index is then
            // cleared.
            if (bgm_req_stop_wait_no != -1)
            {
                //	BGM停止kick
                if (bgm_req_stop_wait > 0)
                {
                    bgm_req_stop_wait--;
                }

                //	ストップまち完了
                if (bgm_req_stop_wait == 0)
                {
                    //	次のＢＧＭ再生へ
                    bgm_req_proc(bgm_req_stop_wait_no);

                    bgm_req_stop_wait_no = -1;
                }
            }


            // The BGM volume moves toward bgm_vol in steps of 0.2 per call, clamped at the target.
            // For example, from 0.3 to 1.0 it goes 0.5, 0.7, 0.9 and then 1.0 over four calls.
            if (now_bgm_vol != bgm_vol)
            {
                if (now_bgm_vol < bgm_vol)
                {
                    now_bgm_vol += 0.2f;
                    if (now_bgm_vol >= bgm_vol)
                    {
                        now_bgm_vol = bgm_vol;
                    }
                }
                else
                {
                    now_bgm_vol -= 0.2f;
                    if (now_bgm_vol <= bgm_vol)
                    {
                        now_bgm_vol = bgm_vol;
                    }
                }

                Glb.Wk.main_camear.GetComponent<AudioSource>().volume = now_bgm_vol;
            }
        }

        //	
        //　BGMに割り当てられた配列番号を再生
        public static void bgm_req_proc(int no)
        {
            // While paused, the request is dropped. During the start-up wait, it is kept in
            // resume_no for snd_drv_ctrl.
            if (pause_flg != 0)
            {
                return;
            }

            if (req_wait > 0)
            {
                resume_no = no;
                return;
            }



            // Nothing happens when the main source already holds this exact clip, so a repeat
            // request does not restart the track.
            if (Glb.Wk.main_camear.GetComponent<AudioSource>().clip == null || Glb.Wk.main_camear.GetComponent<AudioSource>().clip != audio_data[no])
            {
                //  BGMを再生
                last_snd_no = no;
                //  まずはBGM再生中の音声ソースを止める
                se_stop(AudioTable.CH_BGM);

                play_snd_no[AudioTable.CH_BGM] = no;
                old_bgm_no = no;

                // A clip already held in the slot is unloaded, followed by an asset sweep and a
                // forced garbage collection, before a fresh load from Resources.
                if (audio_data[no] != null)
                {
                    //  既に配列にオーディオデータが登録されていたら
                    //	アンロード　GCに回収させる
                    Resources.UnloadAsset(audio_data[no]);
                    audio_data[no] = null;
                    Resources.UnloadUnusedAssets();

                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }

                //  配列のなかにAudioClipを配置
                audio_data[no] = Resources.Load(audio_name[no].name) as AudioClip;
                Glb.Wk.main_camear.GetComponent<AudioSource>().clip = audio_data[no];
                Glb.Wk.main_camear.GetComponent<AudioSource>().volume = bgm_vol;
                now_bgm_vol = bgm_vol;
                // BGM always loops. now_bgm_vol is set to bgm_vol so that bgm_req_ctrl has no fade
                // left to run.
                Glb.Wk.main_camear.GetComponent<AudioSource>().loop = true;
                Glb.Wk.main_camear.GetComponent<AudioSource>().Play();

                req_now_bgm = no;
            }
        }

        //
        public static void vol_set(float vol1, float vol2, float vol3)
        {
            // A negative argument leaves that volume unchanged; for example, vol_set(-1, 0.5f, -1)
            // changes only the SE volume. BGM is set at once, with no fade.
            if (vol1 >= 0)
            {
                now_bgm_vol = bgm_vol = vol1;

                Glb.Wk.main_camear.GetComponent<AudioSource>().volume = bgm_vol;
            }

            if (vol2 >= 0)
            {
                se_vol = vol2;

                audio_se.volume = se_vol;
            }

            if (vol3 >= 0)
            {
                voice_vol = vol3;

                audio_voice.volume = voice_vol;
            }
        }

        //  
        public static void jingle_play_chk()
        {
            // A start time of 0 means no jingle is active.
            if (jingle_time_start == 0)
            {
            }
            else
            {
                // Once the clip length has passed, the BGM rises by bgm_vol_bk/30 per call, so it
                // takes about 30 calls to come back. For example, with bgm_vol_bk 0.6 each step is
                // 0.02. The volume is then set to bgm_vol, and the jingle state is cleared.
                if ((Time.realtimeSinceStartup - jingle_time_start) >= jingle_time_end)
                {
                    Glb.Wk.main_camear.GetComponent<AudioSource>().volume += (bgm_vol_bk / 30);
                    if (Glb.Wk.main_camear.GetComponent<AudioSource>().volume >= bgm_vol_bk)
                    {
                        Glb.Wk.main_camear.GetComponent<AudioSource>().volume = bgm_vol;
                        bgm_vol_bk = 0;
                        jingle_time_start = 0;
                        jingle_time_end = 0;
                    }
                }
            }
        }

        //	ボイス関連
        public static void voice_stop()
        {
            int i = 0;
            audio_voice.Stop();
            // After Stop, isPlaying is polled up to ten times with GSYS.Sleep(5) before the clip
            // is released.
            for (; ((i < 10) && (audio_voice.isPlaying)); i++)
            {
                GSYS.Sleep(5);
            }

            if (audio_voice.clip != null)
            {
                audio_voice.clip = null;
            }

            if (voice_data != null)
            {
                Resources.UnloadAsset(voice_data);
                voice_data = null;
            }
            GSYS.res_unload_req_flg = 1;             //  アンロード要求
        }

        //	再生
        public static void voice_req(int no)
        {
            // A value of 0 or above plays the registered clip in audio_data as a one-shot, with no
            // ducking.
            if ((no != -1) && (no != -2)) 
            {
                if (audio_data[no] != null)      //  引数の番号の配列に値が収まっていたら
                {
                    audio_voice.volume = voice_vol;
                    audio_voice.PlayOneShot(audio_data[no]);
                }
            }
            else if (no == -2)
            {
                // A value of -2 plays voice_data at once and leaves the BGM volume unchanged.
                if (voice_data != null)
                {
                    audio_voice.clip = voice_data;
                    audio_voice.volume = voice_vol;
                    audio_voice.loop = false;
                    audio_voice.Play();
                }
            }
            else
            {
                if (voice_data != null)
                {
                    // A value of -1 ducks playing BGM to 30% of bgm_vol (for example 0.8 becomes
                    // 0.24), saves the level in bgm_vol_bk, and starts voice_data after a
                    // 0.5-second delay.
                    if (Glb.Wk.main_camear.GetComponent<AudioSource>().isPlaying)
                    {
                        bgm_vol_bk = bgm_vol;
                        Glb.Wk.main_camear.GetComponent<AudioSource>().volume = bgm_vol_bk * 30 / 100;
                    }
                    audio_voice.clip = voice_data;
                    audio_voice.volume = voice_vol;
                    audio_voice.loop = false;
                    audio_voice.PlayDelayed(0.5f);
                }
            }
        }

        //	ボイス再生のチェック
        public static void voice_play_chk()
        {
            // When the voice has ended, its clip is released. If the BGM was ducked and no jingle
            // is running, the BGM fades back by bgm_vol_bk/30 per call until it reaches bgm_vol.
            if (!(audio_voice.isPlaying))
            {

                if (audio_voice.clip != null)
                {
                    audio_voice.clip = null;
                }

                if (voice_data != null)
                {
                    Resources.UnloadAsset(voice_data);
                    voice_data = null;
                }

                if ((bgm_vol_bk != 0) && (jingle_time_start == 0))
                {
                    Glb.Wk.main_camear.GetComponent<AudioSource>().volume += (bgm_vol_bk / 30);
                    if (Glb.Wk.main_camear.GetComponent<AudioSource>().volume >= bgm_vol_bk)
                    {
                        Glb.Wk.main_camear.GetComponent<AudioSource>().volume = bgm_vol;
                        bgm_vol_bk = 0;
                    }
                }
            }
        }

        //	
        public static bool voice_isplaying()
        {
            if (true == audio_voice.isPlaying)
            {
                return true;
            }

            return false;
        }
    }
}
