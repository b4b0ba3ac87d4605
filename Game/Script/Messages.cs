using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace Script
{
		/// <summary>
		/// メッセージ
		/// </summary>
		public class Messages
		{
				/// <summary>
				/// Each value is a language-to-text dictionary, and the casts below depend on that.
				/// </summary>
				private Dictionary<string,object>collection_=new Dictionary<string,object>();
				private static readonly string tableRootKeyName_g="message";
				private string language_="jp";
				/// <summary>
				/// コンストラクタ
				/// </summary>
				/// <param name="lang">使用する言語</param>
				public Messages(string lang)
				{
						language_=lang;
				}
				/// <summary>
				/// 引数なしコンストラクタ
				/// </summary>
				public Messages ()
				{}


				/// <summary>
				/// 値の追加
				/// </summary>
				/// <param name="prefix">キーの接頭辞</param>
				/// <param name="value">値</param>
				/// <returns>キー</returns>
				public string add(string prefix,string value)
				{
						// Keys come from the current entry count, so with prefix "msg" and 3
						// entries the key is "msg:3". The count is never null or empty, so the
						// prefix is always applied. Add after bind or load can collide with an
						// existing key and throw.
						string key=collection_.Count.ToString();
						if(key!=null&&""!=key){
								key=prefix+":"+key;
						}
						Dictionary<string,object> texts=new Dictionary<string, object>();
						// Only one leading and one trailing newline are removed, and the text is
						// stored under the current language.
						texts.Add(language_,System.Text.RegularExpressions.Regex.Replace(value, @"\A\n|\n\z" , ""));
						collection_.Add(key,texts);
						return key;
				}
				/// <summary>
				/// 存在チェック
				/// </summary>
				/// <param name="key">メッセージキー</param>
				/// <returns></returns>
				public bool isExist(string key)
				{
						if(null==collection_) return false;
						return collection_.ContainsKey(key);
				}
				/// <summary>
				/// メッセージ取得
				/// </summary>
				/// <param name="key">キー</param>
				/// <returns>メッセージ</returns>
				public string this[string key]
				{
						get{
							if(!collection_.ContainsKey(key)) return string.Empty;
							Dictionary<string,object> text_table=(Dictionary<string,object>)collection_[key];
							// Throws when the entry has no text for the current language.
							return (string)text_table[language_];
						}
				}


				/// <summary>
				/// 変数を埋め込んだメッセージを取得
				/// </summary>
				/// <param name="key"></param>
				/// <param name="state"></param>
				/// <returns></returns>
				public string getMessage(string key,StateStack.State state)
				{
						return replaseVariable(this[key],state);
				}

				private string replaseVariable(string str,StateStack.State state)
				{
						if(null==str || ""==str) return string.Empty;

						//正規表現の参照に使うパターン文字列
						Regex regex=new Regex("[a-zA-Z_][a-zA-Z_0-9]*|@");
						//正規表現に当たったときの動作
						MatchEvaluator evaluator=new MatchEvaluator((Match m)=>{
								if(m.Value=="@")
								{
										// "@" is matched so it stays as it is and is never looked
										// up as a variable.
										return m.Value;
								}else{
										object obj=state.Env.getVariable(m.Value);
										if(null==obj){
												Debug.LogError(regex.ToString()+"に反する文字列\""+m.Value+"\"を検出しました。");
												return m.Value;
										}else{
												return obj.ToString();
										}
								}
				});

						if(null==regex) return string.Empty;
						// Every identifier in the text is looked up as a variable, so plain words
						// are replaced too when a variable of that name exists. Unknown names are
						// kept as they are and logged.
						return regex.Replace(str, evaluator);
				}
				/// <summary>
				/// クリア
				/// </summary>
				public void clear()
				{
						collection_.Clear();
				}
				private static Dictionary<string,object> serialize(Dictionary<string,object>table)
				{
						Dictionary<string,object>result=new Dictionary<string, object>();
						foreach(KeyValuePair<string,object> i in table){
								Dictionary<string,object> escaped=new Dictionary<string, object>();
								Dictionary<string,object> texts=(Dictionary<string,object>)i.Value;
								foreach(KeyValuePair<string,object> j in texts){
										string str=(string)j.Value;
										// Backslashes are doubled and newlines are written as the two
										// characters backslash and n; deserialize turns both back.
										escaped.Add(j.Key ,str.Replace("\\","\\\\").Replace("\n","\\n"));
								}
								result.Add(i.Key,escaped);
						}
						Dictionary<string,object> root=new Dictionary<string,object> ();
						root.Add(tableRootKeyName_g,result);
						return root;
				}

				private static Dictionary<string,object> deserialize(Dictionary<string,object> in_table)
				{
						if(null==in_table || !in_table.ContainsKey(tableRootKeyName_g)) return null;
						Dictionary<string,object> entries=(Dictionary<string,object>)in_table[tableRootKeyName_g];
						Dictionary<string,object> result=new Dictionary<string, object>();
						foreach(KeyValuePair<string,object> i in entries){
								Dictionary<string,object> table=new Dictionary<string, object>();
								Dictionary<string,object> texts=(Dictionary<string,object>)i.Value;
								foreach(KeyValuePair<string,object> j in texts){
										string str=(string)j.Value;
										table.Add(j.Key ,Regex.Replace(str,@"\\[\\n]",(Match m)=>"\\n"==m.Value?"\n":"\\"));
								}
									result.Add(i.Key,table);
						}
							return result;
				}


				/// <summary>
				/// メッセージをjson文字列に変換します
				/// </summary>
				/// <returns>jsonに変換した文字列</returns>
				public string serialize()
				{
						return MiniJSON.Json.Serialize(serialize(collection_));
				}
				/// <summary>
				/// jsonをセットします
				/// </summary>
				/// <param name="json">Json.</param>
				public bool load(Dictionary<string,object> json)
				{
						// A table without the "message" root gives null: false is returned and the
						// messages are kept.
						Dictionary<string,object> loaded=deserialize(json);
						if(null==loaded) return false;
						collection_=loaded;
						return true;
				}
				/// <summary>
				/// jsonを連結します
				/// </summary>
				/// <returns><c>true</c>, if bind was ised, <c>false</c> otherwise.</returns>
				/// <param name="json">Json.</param>
				public bool bind(Dictionary<string,object> json)
				{
						try{
							Dictionary<string,object> loaded=deserialize(json);
							// A duplicate key throws and stops the merge, but entries added before
							// it are kept. The method then returns false.
							foreach(KeyValuePair<string,object > i in loaded){
									collection_.Add(i.Key,i.Value);
							}
						}catch(Exception e){
								Debug.LogError(e.Message);
								return false;
						}
						return true;
				}

		}

}
