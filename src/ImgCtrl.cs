using System;
using UnityEngine;

// A point or size in whole pixels.
public class Pos2Int {
	public int x;
	public int y;

	public Pos2Int( int x ,int y ){
		this.x = x;
		this.y = y;
	}
}

// A named image or rectangle control: where it is, its size and colour, and an alpha (0-100) that
// eases to alpDst over a set time.
public class ImgCtrl {
	public bool act;
	public string name = string.Empty;
	public Pos2Int pos;
	public Pos2Int sca;
	public int rgb;
	public int alpDst;
	private int alpSrc;
	private float alp;
	private float time;
	private float now;

	public void Req( string name ,Pos2Int pos ,Pos2Int sca ,int alp ,int rgb ,float time ,string easeType ){
		alpSrc = act ? (int)this.alp : alp;
		act = true;
		this.name = name;
		this.pos = pos;
		this.sca = sca ?? new Pos2Int( 100 ,100 );
		this.rgb = rgb;
		alpDst = alp;
		this.time = time;
		now = 0;
		MoveCalc();
	}

	// One frame of the fade, eased out (exponentially); a time of 0 is there at once.
	public void MoveCalc(){
		float per = time<=0 || now>=time ? 1 : 1 - (float)Math.Pow( 2 ,-10 * now / time );
		alp = alpSrc + (alpDst - alpSrc) * per;
		now += Time.deltaTime;
	}

	public void Exit(){
		act = false;
	}

	// The colour with the alpha in the top byte (0-255), as fillRectRGB takes it.
	public int GetRGBA(){
		return (rgb & 0xFFFFFF) | ((int)(alp * 255 / 100) << 24);
	}
}
