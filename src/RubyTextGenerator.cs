/*
 * Places ruby text above base characters of a UI Text. Setup instantiates one Text object per
 * RubyData from a template, and SetCurrentCount hides or shows each one as typing goes on. During
 * mesh generation, ModifyMesh reads the glyph quads to find each character's center. It then
 * places each visible ruby midway over its base range, raised by font size times line spacing.
 * Clear destroys the objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 文字にルビを付けるコンポーネント
/// </summary>
public class RubyTextGenerator : UIBehaviour, IMeshModifier
{
	[SerializeField] private GameObject       mObjectTextBase;
	[SerializeField] private int              mFontSize;
	[SerializeField] private Font             mFont;
	[SerializeField] private float            mLineSpace;
	private GameObject[]                      mArrayObjectText;

	private Typewriter.RubyData[] mArrayRubyData;

	// 表示の現在文字カウント.
	private int                               mCurrentCharacterCount = 0;

	private List<Vector2>                     mListPositionMoji = new List<Vector2>();

	// 設定.
	public void								Setup( Typewriter.RubyData[] array_ruby_data )
	{
		mArrayRubyData = array_ruby_data;

		mArrayObjectText = new GameObject[ mArrayRubyData.Length ];

		// 生成.
		for( int i = 0; i < mArrayRubyData.Length; i++ )
		{
			// Each RubyData gets its own object, parented without keeping its world position, so
			// index i in both arrays refers to the same ruby.
			mArrayObjectText[ i ] = GameObject.Instantiate( mObjectTextBase );
			mArrayObjectText[ i ].transform.SetParent( this.transform, false );
			mArrayObjectText[ i ].name = "UI_Text_Ruby";

			// フォントが設定されていればフォント設定.
			if (mFont != null) {
				mArrayObjectText[ i ].GetComponent< Text >().font = mFont;
			}

			// 文字サイズ設定.
			if (mFontSize > 0)
			{
				mArrayObjectText[ i ].GetComponent< Text >().fontSize = mFontSize;
			}
			
			// 文字列代入.
			mArrayObjectText[ i ].GetComponent< Text >().text = mArrayRubyData[ i ].mText;

			// 表示.
			mArrayObjectText[ i ].SetActive( true );
		}

		// 初期化.
		mCurrentCharacterCount = -1;
	}

	// CurrentCount を指定して既に表示すべき範囲外のものは非表示にする.
	public void 							SetCurrentCount( int num )
	{
		mCurrentCharacterCount = num;

		if( mArrayObjectText == null )
		{
			return;
		}

		// A ruby shows only once the count passes its last base index. With mLastIndex 1 it stays
		// hidden at count 1 and shows at count 2.
		for( int i = 0; i < mArrayObjectText.Length; i++ )
		{
			// 表示すべき範囲外だったら非表示.
			if( mArrayRubyData[ i ].mLastIndex >= mCurrentCharacterCount )
			{
				mArrayObjectText[ i ].SetActive( false );
			}
			else
			{
				mArrayObjectText[ i ].SetActive( true );
			}
		}
	}

	public void								Clear()
	{
		if( mArrayObjectText != null )
		{
			for( int i = 0; i < mArrayObjectText.Length; i++ )
			{
				GameObject.Destroy( mArrayObjectText[ i ] );
			}
		}

		mArrayObjectText = null;

		mArrayRubyData = null;
		
		mListPositionMoji.Clear();
	}

	public void								ModifyMesh( Mesh mesh )
	{
	}
	
	public void								ModifyMesh( VertexHelper verts )
	{
		if( !IsActive() )
		{
			return;
		}
		
		var outputList = new List<UIVertex>();
		verts.GetUIVertexStream(outputList);
		
		ModifyVertices(outputList);
		
		// The vertices are read but not changed, so the stream is rebuilt as it was. This hook
		// only samples glyph positions.
		verts.Clear();
		verts.AddUIVertexTriangleStream(outputList);
	}
	
	private void							ModifyVertices( List<UIVertex> list_vertex )
	{
		if( !IsActive() )
		{
			return;
		}
		
		if( mArrayObjectText == null )
		{
			return;
		}

		mListPositionMoji.Clear();
		
		// Each six stream vertices form one character quad, and vertices 0 and 2 of it are
		// opposite corners, so their midpoint is the glyph's center.
		for( int i = 0; i < list_vertex.Count; i += 6 )
		{
			Vector2	position;
			position.x = (list_vertex[ i ].position.x + list_vertex[ i + 2 ].position.x) * 0.5f;
			position.y = (list_vertex[ i ].position.y + list_vertex[ i + 2 ].position.y) * 0.5f;
			
			mListPositionMoji.Add( position );
		}
		
		// ルビを振る座標計算を行う.
		
		// フォントサイズ × 行間 でルビをずらすY値を求める.
		float	space_height = GetComponent< Text >().fontSize * mLineSpace;
		
		// Rubies whose last index has no glyph entry yet are skipped, and hidden ones aren't
		// moved. Example: base centers at x 10 and 40 with y 0, fontSize 30 and mLineSpace 0.8
		// place the ruby at (25, 24).
		for( int i = 0; i < mArrayObjectText.Length; i++ )
		{
			// もしリストカウントに mArrayRuby の要素が存在していなければスルー.
			if( mListPositionMoji.Count <= mArrayRubyData[ i ].mLastIndex )
			{
				continue;
			}
			
			// 生成済みで表示中ならば.
			if( mArrayObjectText[ i ] != null && mArrayObjectText[ i ].activeSelf == true )
			{
				// 配置.
				mArrayObjectText[ i ].transform.localPosition = new Vector3(
					(mListPositionMoji[ mArrayRubyData[ i ].mFirstIndex ].x + mListPositionMoji[ mArrayRubyData[ i ].mLastIndex ].x) * 0.5f,
					(mListPositionMoji[ mArrayRubyData[ i ].mFirstIndex ].y + mListPositionMoji[ mArrayRubyData[ i ].mLastIndex ].y) * 0.5f + space_height
				);
			}
		}
	}
}
