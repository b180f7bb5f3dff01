/* Заглушка Tde.dll (stand-in) для проверки лицензии: ключа здесь нет, она всегда отказывает. */
int Reglen(int cProg, int code, const char *prName)
{
    return 0;
}
