using System.Collections.Generic;
using System.Globalization;

// The game's drawing calls. Unity renders what they ask for; here each call queues a request in
// shared_data in the order it was made: fills and text at once, sprites first in the sprite queue
// (counted by spr_req_cnt) until SprReqTrans moves them over, ordered by SprReqSort. At the end of
// a frame the start hands the frame's requests on, a line each. The screen is 960x640.
public partial class gameSystem {
	public int screen_width = 960;
	public int screen_height = 640;
	public int screen_ofx;
	public int screen_ofy;
	public int disp_size_ofs;
	public int font_size = 24;
	public bool clip_enable_flg;
	public int zoom_normal_flg;
	private int draw_col;
	private int draw_shadow_col = -1;
	private int draw_huti_col = -1;
	private readonly Stack<string> clip_stack = new Stack<string>();
	private string clip_now = "";
	// What each image slot holds: its file and its size in pixels.
	private readonly string[] img_name = new string[IMG_MAX];
	private readonly int[] img_w = new int[IMG_MAX];
	private readonly int[] img_h = new int[IMG_MAX];
	// The host's: where the frame's requests go, a line each.
	public System.Action<string> draw_out;

	// A queued sprite: image handle, place, source rectangle (-1: the whole image), centre, zoom
	// (percent), turn, priority, flags, alpha and colour (percent), and its pattern if it has one.
	public class SPR_REQ {
		public int img, x, y, sx, sy, w, h, cx, cy, turn, pri, flg, alpha, rgb, ptn = -1;
		public float zx, zy;
	}

	private static string str_f( string format ,params object[] args ){
		return string.Format( CultureInfo.InvariantCulture ,format ,args );
	}

	private void draw_req( string req ){
		shared_data.draw_req.Add( clip_now + req );
	}

	private static string col_str( int rgb ){
		return str_f( "#{0:X6}" ,rgb & 0xFFFFFF );
	}

	public void __setColor( GameLib app ,int rgb ){
		draw_col = rgb & 0xFFFFFF;
	}

	public static void setShadowColor( GameLib app ,int rgb ){
		Glb.Wk.game_system.draw_shadow_col = rgb;
	}

	public void setHutiColor( GameLib app ,int rgb ){
		draw_huti_col = rgb;
	}

	// Sets the font size and gives back the one before; a size of 999 only asks.
	public int setFont( int face ,int size ){
		int old = font_size;
		if( size!=999 ){
			font_size = size;
		}
		return old;
	}

	public void set_font_type2( int size ){
		font_size = size;
	}

	public void _fillRect( int x ,int y ,int w ,int h ){
		draw_req( str_f( "fill {0} {1} {2}x{3} {4}" ,x ,y ,w ,h ,col_str( draw_col ) ) );
	}

	// Fills with a colour whose alpha is in the top byte (0-255).
	public void fillRectRGB( int x ,int y ,int w ,int h ,int argb ,int sub ,int blend ){
		draw_req( str_f( "fill {0} {1} {2}x{3} {4} a{5}" ,x ,y ,w ,h ,col_str( argb ) ,(argb>>24) & 0xFF ) );
	}

	// A gradient from c1 to c2 with alphas a1 to a2 (percent), top to bottom (dir 0) or left to right.
	public static void fillRectGradationRGB( int x ,int y ,int w ,int h ,int c1 ,int c2 ,int a1 ,int a2 ,int dir ){
		Glb.Wk.game_system.draw_req( str_f( "grad {0} {1} {2}x{3} {4}>{5} a{6}>{7}{8}" ,x ,y ,w ,h ,col_str( c1 ) ,col_str( c2 ) ,a1 ,a2 ,dir==0 ? "" : " across" ) );
	}

	// Text at (x,y): flags 1 centre it across, 2 right-align it, 4 centre it up and down; size
	// sets the font for this text only.
	public static void drawString_sub( GameLib app ,string str ,int x ,int y ,int flags ){
		gameSystem gs = Glb.Wk.game_system;
		drawString_sub( app ,str ,x ,y ,flags ,gs.font_size );
	}

	public static void drawString_sub( GameLib app ,string str ,int x ,int y ,int flags ,int size ){
		gameSystem gs = Glb.Wk.game_system;
		string align = (flags & 1)!=0 ? "centre" : (flags & 2)!=0 ? "right" : "left";
		if( (flags & 4)!=0 ){
			align += " middle";
		}
		string deco = gs.draw_shadow_col!=-1 ? " shadow " + col_str( gs.draw_shadow_col ) : "";
		if( gs.draw_huti_col!=-1 ){
			deco += " outline " + col_str( gs.draw_huti_col );
		}
		gs.draw_req( str_f( "text {0} {1} \"{2}\" {3} {4} size{5}{6}" ,x ,y ,str ,col_str( gs.draw_col ) ,align ,size ,deco ) );
	}

	public void drawString( string str ,int x ,int y ){
		drawString_sub( gameLibWork ,str ,x ,y ,0 );
	}

	public void _drawString( string str ,int x ,int y ){
		drawString_sub( gameLibWork ,str ,x ,y ,0 );
	}

	public void _drawStringRight( string str ,int x ,int y ){
		drawString_sub( gameLibWork ,str ,x ,y ,2 );
	}

	public void drawStringCenter( string str ,int x ,int y ){
		drawString_sub( gameLibWork ,str ,x ,y ,ANCHOR_HCENTER );
	}

	public void drawStringCenter( string str ,int x ,int y ,int size ){
		drawString_sub( gameLibWork ,str ,x ,y ,ANCHOR_HCENTER ,size );
	}

	public void _drawStringWidthCenter( string str ,int x ,int y ){
		drawString_sub( gameLibWork ,str ,x ,y ,ANCHOR_HCENTER );
	}

	public void _drawStringWidthCenter( string str ,int x ,int y ,int size ){
		drawString_sub( gameLibWork ,str ,x ,y ,ANCHOR_HCENTER ,size );
	}

	// Lines split at "\n", a font height apart.
	public void drawStrings( string str ,int x ,int y ,int flags ){
		string[] lines = str.Split( '\n' );
		for( int i=0; i<lines.Length; i++ ){
			drawString_sub( gameLibWork ,lines[i] ,x ,y + i * font_size ,flags );
		}
	}

	// Width in pixels at the current font: half the size for a half-width character, the size
	// for any other.
	public int get_str_width( string str ){
		int w = 0;
		foreach( char c in str ){
			w += c < 0x100 ? font_size / 2 : font_size;
		}
		return w;
	}

	public int str_getWidth( string str ){
		return get_str_width( str );
	}

	public int get_num_keta( GameLib app ,int num ){
		int keta = 1;
		for( num = num < 0 ? -num : num; num >= 10; num /= 10 ){
			keta++;
		}
		return keta;
	}

	// A number whose last digit ends at x, each digit pitch pixels wide.
	public static void draw_kazu_str_sub( GameLib app ,long num ,int type ,int x ,int y ,int mode ,int flags ,int pitch ){
		string s = num.ToString( CultureInfo.InvariantCulture );
		drawString_sub( app ,s ,x - s.Length * pitch ,y ,flags & ~ANCHOR_HCENTER );
	}

	// Dashes in place of a number of n digits.
	public static void minus_draw_str( GameLib app ,int x ,int y ,int n ,int mode ,int flags ,int pitch ){
		drawString_sub( app ,new string( '-' ,n ) ,x - n * pitch ,y ,flags & ~ANCHOR_HCENTER );
	}

	//--------------------------------------------------
	//  Sprites
	//--------------------------------------------------

	private void spr_req_add( SPR_REQ spr ){
		shared_data.spr_req.Add( spr );
		shared_data.spr_req_cnt = shared_data.spr_req.Count;
	}

	// Places, sizes and zoom in doubled units, as the field characters give them.
	private void SprReq( int img ,int x ,int y ,int sx ,int sy ,int w ,int h ,int cx ,int cy ,int zx ,int zy ,int turn ,int pri ,int flg ){
		spr_req_add( new SPR_REQ { img = img ,x = x / 2 ,y = y / 2 ,sx = sx ,sy = sy ,w = w ,h = h ,cx = cx ,cy = cy ,zx = zx / 2 ,zy = zy / 2 ,turn = turn ,pri = pri ,flg = flg ,alpha = 100 ,rgb = 100 } );
	}

	public void SprReqSub( int img ,int x ,int y ,int sx ,int sy ,int w ,int h ,int cx ,int cy ,int zx ,int zy ,int turn ,int pri ,int flg ,int alpha ,int rgb ){
		spr_req_add( new SPR_REQ { img = img ,x = x ,y = y ,sx = sx ,sy = sy ,w = w ,h = h ,cx = cx ,cy = cy ,zx = zx ,zy = zy ,turn = turn ,pri = pri ,flg = flg ,alpha = alpha ,rgb = rgb } );
	}

	// As SprReqSub, with the zoom as a factor (1 = 100%).
	public void SprReqSubF( int img ,int x ,int y ,int sx ,int sy ,int w ,int h ,int cx ,int cy ,float zx ,float zy ,int turn ,int pri ,int flg ,int alpha ,int rgb ){
		spr_req_add( new SPR_REQ { img = img ,x = x ,y = y ,sx = sx ,sy = sy ,w = w ,h = h ,cx = cx ,cy = cy ,zx = zx * 100 ,zy = zy * 100 ,turn = turn ,pri = pri ,flg = flg ,alpha = alpha ,rgb = rgb } );
	}

	// Orders cnt queued sprites from start by priority, lowest first, so the highest draws on
	// top; equal priorities keep their order.
	public void SprReqSort( int start ,int cnt ){
		List<SPR_REQ> q = shared_data.spr_req;
		cnt = System.Math.Min( cnt ,q.Count - start );
		if( cnt <= 1 ){
			return;
		}
		List<SPR_REQ> part = q.GetRange( start ,cnt );
		List<SPR_REQ> sorted = new List<SPR_REQ>( System.Linq.Enumerable.OrderBy( part ,s => s.pri ) );
		for( int i=0; i<cnt; i++ ){
			q[start + i] = sorted[i];
		}
	}

	private void spr_out( SPR_REQ s ){
		string src = s.w < 0 ? "" : str_f( " from {0},{1} {2}x{3}" ,s.sx ,s.sy ,s.w ,s.h );
		string img = s.img < 0 ? "none" : img_name[s.img];
		draw_req( str_f( "spr img{0} {1}{2} {3} {4}{5} zoom {6}/{7} pri {8} a{9}{10}{11}" ,s.img ,img ,s.ptn >= 0 ? " ptn" + s.ptn : "" ,s.x ,s.y ,src ,s.zx ,s.zy ,s.pri ,s.alpha ,s.rgb!=100 ? " rgb" + s.rgb : "" ,s.turn!=0 ? " turn" + s.turn : "" ) );
	}

	// Moves cnt queued sprites from start to the screen, in queue order.
	public void SprReqTrans( int start ,int cnt ,int mode ){
		List<SPR_REQ> q = shared_data.spr_req;
		cnt = System.Math.Min( cnt ,q.Count - start );
		for( int i=0; i<cnt; i++ ){
			spr_out( q[start + i] );
		}
		if( cnt > 0 ){
			q.RemoveRange( start ,cnt );
		}
		shared_data.spr_req_cnt = q.Count;
	}

	// Every queued sprite to the screen.
	public void req_flush( int mode ){
		SprReqTrans( 0 ,shared_data.spr_req_cnt ,mode );
	}

	public void i3d_flush( GameLib app ){
		req_flush( 1 );
	}

	public void str_canvas_flush(){
		req_flush( 1 );
	}

	// The 2D layer at this zoom; with a rectangle, what follows is clipped to it.
	public void g2d_req_init( float zoom ){
		clip_now = "";
	}

	public void g2d_req_init( float zoom ,float x ,float y ,float w ,float h ,float cx ,float cy ){
		clip_now = str_f( "[clip {0} {1} {2}x{3}] " ,x ,y ,w ,h );
	}

	public void setClip( int x ,int y ,int w ,int h ){
		clip_now = str_f( "[clip {0} {1} {2}x{3}] " ,x ,y ,w ,h );
	}

	public void setClipPush(){
		clip_stack.Push( clip_now );
	}

	public void setClipPop(){
		clip_now = clip_stack.Count > 0 ? clip_stack.Pop() : "";
	}

	//--------------------------------------------------
	//  Patterns and image slots
	//--------------------------------------------------

	// A pattern of the loaded sets, at (x,y), zoomed zx,zy percent, with alpha and colour in
	// percent.
	public void draw_ptn_sub2( GameLib app ,int ptn ,int x ,int y ,int zx ,int zy ,int rot ,int alpha ,int rgb ,int p9 ,int p10 ,int p11 ,int p12 ,int p13 ,int p14 ){
		if( ptn < 0 || ptn >= PTN_MAX ){
			return;
		}
		int slot = app.all_idx[ptn];
		spr_out( new SPR_REQ { img = shared_data.all_img[slot] ,ptn = ptn ,x = x ,y = y ,sx = app.all_ptn[ptn*4] ,sy = app.all_ptn[ptn*4+1] ,w = app.all_ptn[ptn*4+2] ,h = app.all_ptn[ptn*4+3] ,zx = zx ,zy = zy ,turn = rot ,pri = -1 ,alpha = alpha ,rgb = rgb } );
	}

	public static void draw_ptn_sub( GameLib app ,int ptn ,int x ,int y ,int zx ,int zy ,int rot ){
		Glb.Wk.game_system.draw_ptn_sub2( app ,ptn ,x ,y ,zx ,zy ,rot ,100 ,100 ,0 ,0 ,0 ,0 ,0 ,0 );
	}

	public void draw_ptn( GameLib app ,int ptn ,int x ,int y ){
		draw_ptn_sub2( app ,ptn ,x ,y ,100 ,100 ,0 ,100 ,100 ,0 ,0 ,0 ,0 ,0 ,0 );
	}

	// A pattern of image slot img for the field, queued by priority, clipped to the screen and to
	// the fall line (draw_chr_line) and shrunk by zoom.
	private void draw_chr_sub( GameLib app ,int img ,int x ,int y ,int ptn ,int pri ,int alpha ,int zoom ){
		int p = ptn * 4;
		draw_chr_cut( app ,img ,x * 2 ,y * 2 ,app.all_ptn[p] * 2 ,app.all_ptn[p+1] * 2 ,app.all_ptn[p+2] * 2 ,app.all_ptn[p+3] * 2 ,0 ,0 ,pri ,alpha ,zoom );
	}

	private void draw_chr( GameLib app ,int img ,int x ,int y ,int ptn ,int pri ){
		draw_chr_sub( app ,img ,x ,y ,ptn ,pri ,100 ,100 );
	}

	public int get_ptn_width( GameLib app ,int ptn ){
		return app.all_ptn[ptn*4+2];
	}

	public int get_ptn_height( GameLib app ,int ptn ){
		return app.all_ptn[ptn*4+3];
	}

	// Loads image fileNo of the set pack into slot; the patterns of ptnTbl (x, y, width, height
	// each) become patterns ptnBase on, drawn from this slot. Its size is what its patterns cover,
	// or the screen when it has none. There is no art: the image is a blank placeholder.
	public void image_ptn_set_name_png( GameLib app ,string pack ,int slot ,short[] ptnTbl ,int ptnBase ,int fileNo ,int workIdx ){
		int w = 960;
		int h = 640;
		if( ptnTbl!=null ){
			w = h = 0;
			for( int i=0; i*4 < ptnTbl.Length; i++ ){
				for( int k=0; k<4; k++ ){
					app.all_ptn[(ptnBase+i)*4+k] = ptnTbl[i*4+k];
				}
				app.all_idx[ptnBase+i] = slot;
				w = System.Math.Max( w ,ptnTbl[i*4] + ptnTbl[i*4+2] );
				h = System.Math.Max( h ,ptnTbl[i*4+1] + ptnTbl[i*4+3] );
			}
		}
		shared_data.all_img[slot] = slot;
		img_name[slot] = pack + "/" + fileNo;
		img_w[slot] = w;
		img_h[slot] = h;
	}

	public static void image_delete( GameLib app ,int slot ){
		Glb.Wk.game_system.shared_data.all_img[slot] = -1;
	}

	public int Iget_image_width( int slot ){
		return img_w[slot];
	}

	public int Iget_image_height( int slot ){
		return img_h[slot];
	}

	// The frame's requests, handed on by the start and emptied for the next frame; while
	// not_flip_cnt counts down, a frame is not shown (the one before stays up).
	private void draw_req_trans(){
		req_flush( 1 );
		__setColor( gameLibWork ,0xFFFFFF );
		if( shared_data.soft_label[0]!="" ){
			drawString_sub( gameLibWork ,shared_data.soft_label[0] ,10 - screen_ofx ,610 + screen_ofy ,0 );
		}
		if( shared_data.soft_label[1]!="" ){
			drawString_sub( gameLibWork ,shared_data.soft_label[1] ,950 + screen_ofx ,610 + screen_ofy ,2 );
		}
		if( gameLibWork.not_flip_cnt > 0 ){
			gameLibWork.not_flip_cnt--;
		}else if( draw_out!=null ){
			foreach( string req in shared_data.draw_req ){
				draw_out( req );
			}
		}
		shared_data.draw_req.Clear();
	}
}
