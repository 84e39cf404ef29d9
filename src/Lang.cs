public enum Lang
{
	FR,
	EN
}
