public partial class gameSystem {
    /// <summary>
    /// Menu order table: getSelMnu maps a position to its stored entry and retSelMnu maps an entry
    /// back to its first position.
    /// </summary>
    private int[] menu_narabi_tbl;

    private short[] bup00_ptn;

    private short[] bup01_ptn;

    private short[] bup02_ptn;

    private short[] bup03_ptn;

    private short[] bup04_ptn;

    private short[] bup05_ptn;

    private short[] bup06_ptn;

    private short[] bup07_ptn;

    private short[] bup08_ptn;

    private short[] bup09_ptn;

    /// <summary>
    /// Base X coordinate for each of the three display slots, indexed by slot; bup_set subtracts
    /// half the pattern width from it.
    /// </summary>
    private int[] bup_pos_tbl;

    /// <summary>
    /// Rows 0 to 9 serve num 1 to 10 (row num-1), and row 10 serves every num of 11 or more; column
    /// 0 becomes bupNum, column 2 becomes bupChr and column 3 is an extra X offset.
    /// </summary>
    private short[][] bup_num_tbl;

    /// <summary>
    /// Resets all slot state first, then deletes image slots 4 to 6 (one per display slot) and
    /// image slot 3.
    /// </summary>
    private void ctl_img_free(GameLib app) {
        bup_init(app);
        for (int i = 0; i < 3; i++)
            image_delete(app, 4 + i);
        image_delete(app, 3);
    }

    /// <summary>
    /// Puts the three slots into the same empty state that bup_clr leaves: number 0 and character
    /// 30. It also sets the active position to -1.
    /// </summary>
    private void bup_init(GameLib app) {
        for (int i = 0; i < 3; i++) {
            app.bupNum[i] = 0;
            app.bupOldNum[i] = app.bupImg[i] = 0;
            app.bupChr[i] = 30;
            app.face_type[i] = 0;
            app.mouth_type[i] = 0;
            app.tere_type[i] = 0;
            app.face_sub_type[i] = 0;
            app.mouth_sub_type[i] = 0;
        }
        app.bup_active_num = 99;
        app.bup_active_pos = -1;
    }

    /// <summary>
    /// A num of 0 clears slot pos, or clears all three slots when pos is 3; any other num fills
    /// slot pos and sets draw bit 512.
    /// </summary>
    private void bup_set(GameLib app, int num, int pos) {
        app.map_rewrite_flg = 1;
        if (0 != num) {
            int num2 = num - 1;
            int num3 = app.bupNum[pos];
            int num4 = 0;
            if (11 > num) {
                app.bupNum[pos] = bup_num_tbl[num2][0];
                app.bupChr[pos] = bup_num_tbl[num2][2];
                num4 = bup_num_tbl[num2][3];
                app.bup_active_pos = (short)pos;
            } else {
                app.bupNum[pos] = bup_num_tbl[10][0];
                app.bupChr[pos] = bup_num_tbl[10][2];
                num4 = bup_num_tbl[10][3];
                app.bup_active_pos = -1;
            }
            // The image is reloaded only when the slot does not already hold this num, so
            // repeating a call keeps bupCnt as it is.
            if (app.bupImg[pos] != (sbyte)num) {
                int num5 = -1;
                int num6 = -1;
                // num5 and num6 are the two other slots; for example pos 1 gives 0 and 2.
                switch (pos) {
                case 0:
                    num5 = 1;
                    num6 = 2;
                    break;
                case 1:
                    num5 = 0;
                    num6 = 2;
                    break;
                case 2:
                    num5 = 0;
                    num6 = 1;
                    break;
                }
                if (num <= 10) {
                    // Images are swapped only when the table number changes. Another slot loses
                    // its image if it still holds the old number num3.
                    if (num3 != app.bupNum[pos]) {
                        if (-1 != num5 && app.bupNum[num5] == num3)
                            image_delete(app, 4 + num5);
                        if (-1 != num6 && app.bupNum[num6] == num3)
                            image_delete(app, 4 + num6);
                        image_delete(app, 4 + pos);
                        if (1 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup00_ptn, 733, 0, 120);
                        else if (2 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup01_ptn, 780, 1, 120);
                        else if (3 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup02_ptn, 827, 2, 120);
                        else if (4 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup03_ptn, 874, 3, 120);
                        else if (5 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup04_ptn, 921, 4, 120);
                        else if (6 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup05_ptn, 968, 5, 120);
                        else if (7 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup06_ptn, 1015, 6, 120);
                        else if (8 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup07_ptn, 1062, 7, 120);
                        else if (9 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup08_ptn, 1109, 8, 120);
                        else if (10 >= num)
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup09_ptn, 1156, 9, 120);
                    }
                } else if (11 <= num)
                    image_ptn_set_name_png(app, "set1", 4, null, -1, 28 + num - 11, 120);
                // Recorded after loading so the check above skips the next identical request.
                app.bupImg[pos] = (sbyte)num;
                app.bupCnt[pos] = 0;
            }
            app.bupOldNum[pos] = (sbyte)num;
            if (11 > num) {
                // all_ptn has four entries per pattern: entry 2 is the width and entry 3 the
                // height. For a base of 200, width 300 and offset 10, X is 200 - 150 + 10 = 60.
                app.bupPosX[pos] = (short)(bup_pos_tbl[pos] - (ushort)(app.all_ptn[app.bupNum[pos] * 4 + 2] / 2) + num4);
                // Bottom-aligns the figure: the height is subtracted from 640 plus screen_ofy.
                app.bupPosY[pos] = (short)(640 + screen_ofy - (ushort)app.all_ptn[app.bupNum[pos] * 4 + 3]);
            } else {
                // Numbers of 11 or more always load into image slot 4 with pattern 28 + num - 11
                // (num 12 gives 29), and that image is centred on X 480.
                app.bupPosX[pos] = (short)(480 - Iget_image_width(4) / 2);
                app.bupPosY[pos] = 0;
            }
            app.cptDrw |= 512;
        } else if (3 == pos) {
            for (int i = 0; i < 3; i++)
                bup_clr(app, i);
        } else
            bup_clr(app, pos);
    }

    private void bup_clr(GameLib app, int pos) {
        app.bupNum[pos] = 0;
        app.bupChr[pos] = 30;
        app.bupOldNum[pos] = 0;
        app.bupImg[pos] = 0;
        if (app.bup_active_pos == pos)
            app.bup_active_pos = -1;
        for (int i = 0; i < 3; i++) {
            if (0 != app.bupNum[i])
                return;
        }
        // Bit 512 is cleared only after the last occupied slot empties (-513 is every bit except
        // 512).
        app.cptDrw &= -513;
    }

    /// <summary>
    /// Returns 0 when neither the screen lock nor the message wait is active. Otherwise it returns
    /// 1 if any slot holds a number.
    /// </summary>
    private int bup_disp_chk(GameLib app) {
        int num = 0;
        if (!Scr_lock_chk(app) && 0 == app.scr_msg_wait)
            return num;
        for (int i = 0; i < 3; i++) {
            if (0 != app.bupNum[i]) {
                num = 1;
                break;
            }
        }
        return num;
    }

    /// <summary>
    /// Returns -1 for a negative or too-large index instead of throwing.
    /// </summary>
    private int getSelMnu(int idx) {
        int result = -1;
        if (0 <= idx && idx < menu_narabi_tbl.Length)
            result = menu_narabi_tbl[idx];
        return result;
    }

    /// <summary>
    /// Returns the first position that holds idx, or -1 when no position does.
    /// </summary>
    private int retSelMnu(int idx) {
        int result = -1;
        for (int i = 0; i < menu_narabi_tbl.Length; i++) {
            if (idx == menu_narabi_tbl[i]) {
                result = i;
                break;
            }
        }
        return result;
    }
}
