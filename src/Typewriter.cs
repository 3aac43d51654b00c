/*
 * Reveals text character by character over time, split into pages. SetTexts strips [base:ruby]
 * tags into RubyData records, wraps and pages the text, and starts the first page's timer at 0.03
 * s per character. Update turns elapsed time into a character count and passes the typed prefix to
 * the callback. TypeAtOnce finishes a page, and ToNextPage starts the next one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Main.Model;

public class Typewriter
{
	public struct RubyData
	{
		public int				mFirstIndex;
		public int				mLastIndex;
		public string			mText;
	}

	private readonly float		DEFAULT_TYPE_SPEED = 0.03f;
	
	private string[]			mTexts;
	private int					mCurrentCharacterCount;
	private int					mCurrentPage;
	private float				mTypingTime;
	private float				mElapsedTime;
	private Action< string >	mTypedCallback;
	
	public int					CurrentCharacterCount
	{
		get { return this.mCurrentCharacterCount; }
	}

	private List<RubyData>		mListRubyData = new List<RubyData>();

	public RubyData[]			ArrayRubyData
	{
		get
		{
			return mListRubyData != null ? mListRubyData.ToArray() : null;
		}
	}
	
	//-----------------------------------------------.
	
	public void					SetText( string text, int max_characters_in_line, int max_lines, Action< string > typed_callback )
	{
		SetTexts( new[] { text }, max_characters_in_line, max_lines, typed_callback );
	}
	
	public void					SetTexts( string[] texts, int max_characters_in_line, int max_lines, Action< string > typed_callback )
	{
		// Clear resets the page and count and empties the ruby list, so tags from earlier texts
		// don't carry over.
		this.Clear();
		
		if( max_characters_in_line <= 0 )
		{
			// 1文字単位でタイピングするわけなので、0以下だったら1に設定する.
			max_characters_in_line = 1;
		}
		if( max_lines <= 0 )
		{
			// 1行単位でタイピングするわけなので、0以下だったら1に設定する.
			max_lines = 1;
		}
		
		// タグ情報変換.

		for( int i = 0; i < texts.Length; i++ )
		{
			if ( string.IsNullOrEmpty(texts[ i ]))
			{
				continue;
			}

			// The caller's array is overwritten with the tag-free strings. Tags are stripped
			// before wrapping, so brackets and ruby text don't use up line width.
			texts[ i ] = ConvertTag( texts[ i ] );
		}

		this.mTexts = ConvertTexts( texts, max_characters_in_line, max_lines );
		
		this.mTypedCallback = typed_callback;
		
		if ( mTexts == null || mTexts.Length == 0 )
		{
			return;
		}
		
		// Typing time scales with page length: a 40-character page takes 40 × 0.03 = 1.2 s.
		this.mTypingTime = this.mTexts[ this.mCurrentPage ].Length * this.DEFAULT_TYPE_SPEED;
		
		this.mElapsedTime = Time.time;
	}
	
	public void					Clear()
	{
		this.mTexts = null;
		this.mCurrentCharacterCount = 0;
		this.mCurrentPage = 0;

		this.mListRubyData = new List<RubyData>();
	}
	
	public void					Update()
	{
		if( this.IsCompletedInCurrentPage() )
		{
			return;
		}
		
		// Example: 0.6 s into a 1.2 s page of 40 characters gives 0.5 × 40 = 20 characters. While
		// the count is still 0, the callback runs every frame with an empty string; after that it
		// runs only when the count changes.
		int count = (int)( Mathf.Clamp01( ( Time.time - this.mElapsedTime ) / this.mTypingTime ) * this.mTexts[ this.mCurrentPage ].Length );
		if ( count == 0 || count != this.mCurrentCharacterCount )
		{
			this.mCurrentCharacterCount = count;
			
			if( mTypedCallback != null )
			{
				mTypedCallback( this.mTexts[ this.mCurrentPage ].Substring( 0, this.mCurrentCharacterCount ) );
			}
		}
	}
	
	public bool					IsCompleted()
	{
		if( mTexts == null || mTexts.Length == 0)
		{
			return true;
		}
		
		return this.IsCompletedInCurrentPage() && !( this.mCurrentPage < this.mTexts.Length - 1 );
	}
	
	public bool					IsCompletedInCurrentPage()
	{
		if( mTexts == null || mTexts.Length == 0)
		{
			return true;
		}
		
		// The full count and the passing of the time are both required. After TypeAtOnce the time
		// test sits at its limit, so the page normally reports complete only from a later frame.
		return ( this.mCurrentCharacterCount == this.mTexts[ this.mCurrentPage ].Length && Time.time > ( this.mElapsedTime + this.mTypingTime ) );
	}
	
	public void					TypeAtOnce()
	{
		if( mTexts == null || mTexts.Length == 0 )
		{
			return;
		}

		// 時間を強制的に経過した時間に設定して、現在の文字カウントを最大値に設定する.
		this.mElapsedTime = Time.time - this.mTypingTime;
		this.mCurrentCharacterCount = this.mTexts[ this.mCurrentPage ].Length;
		
		if( mTypedCallback != null )
		{
			mTypedCallback( this.mTexts[ this.mCurrentPage ] );
		}
	}
	
	public void					ToNextPage()
	{
		if( this.mTexts == null || this.mTexts.Length == 0 )
		{
			return;
		}

		// On the last page this does nothing, so IsCompleted is what tells that no pages remain.
		if( this.mCurrentPage >= this.mTexts.Length - 1 )
		{
			return;
		}
		
		this.mCurrentCharacterCount = 0;
		this.mCurrentPage++;
		this.mTypingTime = this.mTexts[ this.mCurrentPage ].Length * this.DEFAULT_TYPE_SPEED;
		this.mElapsedTime = Time.time;
	}
	
	public string				GetTextInCurrentPage()
	{
		if( mTexts == null || mTexts.Length == 0 )
		{
			return null;
		}
		
		return this.mTexts[ this.mCurrentPage ];
	}
	
	//-----------------------------------------------.

	private string[]			ConvertTexts( string[] texts, int max_characters_in_line, int max_lines )
	{
		if ( texts == null )
		{
			return null;
		}

		var list = new List<string>();
		for ( int i = 0; i < texts.Length; i++ )
		{
			if ( string.IsNullOrEmpty(texts[ i ]))
			{
				continue;
			}

			// Each source text makes its own pages, so no page joins the end of one text with the
			// start of the next.
			list.AddRange( this.ConvertText( texts[ i ], max_characters_in_line, max_lines ));
		}

		return list.ToArray();
	}
	
	//-----------------------------------------------.
	
	private string[]			ConvertText( string text, int max_characters_in_line, int max_lines )
	{
		if( text == null )
		{
			return null;
		}
		
		var texts = new List< string >();
		var work_text = new StringBuilder();
		
		int current_characters_count = 0;
		int current_lines_count = 0;
		// 各言語で単語の解釈を有効にしているのは英・伊・仏・独・西.
		if( UserManager.Instance.Option.GetIsEFIGSLanguage() )
		{
			// Word mode splits each source line on spaces and packs words up to the line width. A
			// single word longer than the width is never split.
			var line_list = text.Split( '\n' );
			for( int line_count = 0; line_count < line_list.Length; line_count++ )
			{
				var word_list = line_list[ line_count ].Split( ' ' );
				
				current_characters_count = 0;

				// 単語(スペース文字で分割したもの)の数分回す.
				for( int word_count = 0; word_count < word_list.Length; word_count++ )
				{
					// 同じ行で、スペースからくる1文字分と単語の文字数合わせて、各行ごとの最大文字数を超えたら改行.
					{
						// 単語が行の途中に収まらないなら、改行する.
						if( current_characters_count + word_list[ word_count ].Length + ( current_characters_count == 0 ? 0 : 1 ) > max_characters_in_line && work_text.Length > 0 && work_text[ work_text.Length - 1 ] != '\n' )	// (単語の文字数) + (行の文字数 == 0 ならば 行の途中ではないので無視 : 行の途中ならばスペースのぶんの1文字) > 最大文字数.
						{
							// 改行.
							work_text.Append( '\n' );
							// Example with width 10: "hello big world" packs "hello big" (5 + 1 +
							// 3 = 9). Adding "world" would reach 15, so a line break comes first.
							++current_lines_count;
							
							current_characters_count = 0;
							
							// A page filled by wrapping keeps its trailing line break, unlike one
							// filled at a source line end below.
							if( current_lines_count == max_lines )
							{
								texts.Add( work_text.ToString() );
								
								work_text.Length = 0;
								
								current_lines_count = 0;
							}
						}

						// 文末以外のスペースの条件は、行の先頭ではない、かつ改行コードは文字が途切れるため改行後の単語の先頭に改行文字を入れない.
						if( current_characters_count > 0 && work_text[ work_text.Length - 1 ] != '\n' )
						{
							work_text.Append( " " );
							++current_characters_count;
						}

						// 単語追加.
						work_text.Append( word_list[ word_count ] );
						current_characters_count += word_list[ word_count ].Length;
					}
				}
				
				// 改行.
				work_text.Append( '\n' );
				++current_lines_count;
				
				if( current_lines_count == max_lines )
				{
					if( work_text.Length > 0 && work_text[ work_text.Length - 1 ] == '\n')
					{
						work_text.Remove( work_text.Length - 1, 1 );
					}

					texts.Add( work_text.ToString() );
					
					work_text.Length = 0;
					
					current_lines_count = 0;
				}
			}
			
			// 次の行に改行文字で終わっているなら削る.
			if( work_text.Length > 0 && work_text[ work_text.Length - 1 ] == '\n' )
			{
				work_text.Remove( work_text.Length - 1, 1 );
			}
		}
		else
		{
			// Character mode adds a break after every max_characters_in_line characters, unless
			// the current or next character is already '\n' or the text ends there. Example with
			// width 3 and one line per page: "abcdef" gives "abc\n" and "def".
			for( int i = 0; i < text.Length; i++ )
			{
				work_text.Append( text[ i ] );
				++current_characters_count;
				
				if( current_characters_count == max_characters_in_line )
				{
					if( i + 1 < text.Length )
					{
						if( text[ i ] != '\n' && text[ i + 1 ] != '\n' )
						{
							work_text.Append( '\n' );
						}
					}
				}
				
				// Any '\n', inserted or from the source, closes a line and resets the count.
				if( work_text[ work_text.Length - 1 ] == '\n' )
				{
					++current_lines_count;
					
					current_characters_count = 0;
					
					if( current_lines_count == max_lines )
					{
						texts.Add( work_text.ToString() );
						
						work_text.Length = 0;
						
						current_lines_count = 0;
					}
				}
			}
		}

		if( work_text.Length != 0 )
		{
			texts.Add( work_text.ToString() );
		}

		// "#-#" を区切り文字に置き換える.
		for( int i = 0; i < texts.Count; i++ )
		{
			// "#-#" holds no space, so word mode keeps it joined to its neighbours while wrapping.
			// The " - " it becomes has the same length, so line widths stay as counted.
			texts[i] = texts[i].Replace( "#-#", " - " );
		}
		
		return texts.ToArray();
	}

	/// <summary>
	/// Handles one tag, written as [base:ruby], per call and recurses on the rest. It looks at the
	/// first '[', the first ':' after it and the first ']' after that.
	/// </summary>
	public string						ConvertTag( string text )
	{
		int kakko_begin = text.IndexOf( '[' );				// ;[
		int kakko_center = text.IndexOf( ':', Math.Max( kakko_begin, 0 ) );				// [:
		int kakko_end = text.IndexOf( ']', Math.Max( kakko_center, 0 ) );					// ];
		
		// なければないでいい.
		if( kakko_begin == -1 || kakko_center == -1 || kakko_end == -1 )
		{
			// A '[' with no ':' and ']' after it ends the conversion, leaving that tag and any
			// later ones as written.
			return text;
		}
		
		string text_before = text.Substring( 0, kakko_begin );
		string text_base = text.Substring( kakko_begin + 1, kakko_center - kakko_begin - 1 );
		string text_ruby = text.Substring( kakko_center + 1, kakko_end - kakko_center - 1 );
		string text_after = text.Substring( kakko_end + 1 );
		
		RubyData data = new RubyData();
		data.mFirstIndex = kakko_begin;
		// mFirstIndex is the index of the first base character after the bracket is removed, and
		// mLastIndex is used as the last one. For example, "[ab:x]" gives mFirstIndex = 0 and
		// mLastIndex = 1.
		data.mLastIndex = kakko_center - 2;		// 何故か "]" が含まれ、" " スペースの排除が必要.
		data.mText = text_ruby;
		
		mListRubyData.Add( data );
		
		// Recursing on the stripped string means later tags are indexed after earlier ones are
		// gone. In "[ab:x]c[d:y]", the second tag gets mFirstIndex 3, its place in "abcd".
		return ConvertTag( text_before + text_base + text_after );
	}
}
