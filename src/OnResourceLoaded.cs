/// <summary>
/// Callback taking a file name, a key file name and a loaded object.
/// </summary>
public delegate void OnResourceLoaded(string fname, string keyfilename, object obj);
