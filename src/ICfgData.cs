/// <summary>
/// 可被config创建的类型接口
/// </summary>
public interface ICfgData {
	 void InitCfgId(string f);

	 /// <summary>
	 /// Receives one field as its name and its raw string value.
	 /// </summary>
	 void InitValue(string fname, string f);
	 
	 string GetCfgId();
}
