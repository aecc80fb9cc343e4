/*
 * Stand-in for the maker's native helper library "HtmlNavigator.dll", which cannot be had.
 * The build compiles it with gcc into the output folder as libHtmlNavigator.so, where Mono
 * finds it for [DllImport("HtmlNavigator.dll")] in Utils. Each call hands its work on to a
 * program from Debian's packages:
 *   Unzip  - unzip (package unzip)
 *   Html   - wvHtml (package wv)
 *   Color8 - convert (package imagemagick)
 * Mono frees the returned string, so it is malloc'd, or NULL when the program succeeded;
 * the callers ignore it.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/wait.h>

static char *Run(char *const argv[])
{
	int status = 0;
	pid_t pid = fork();
	if (pid == 0)
	{
		execvp(argv[0], argv);
		_exit(127);
	}
	if (pid > 0 && waitpid(pid, &status, 0) == pid && WIFEXITED(status) && WEXITSTATUS(status) == 0) return NULL;

	char *error = malloc(strlen(argv[0]) + 32);
	sprintf(error, "%s failed (%d)", argv[0], pid > 0 ? WEXITSTATUS(status) : -1);
	return error;
}

/* Extracts the entries matching args ("Theme Fire\*.*", '\' for the zip's folder separator)
 * under directoryOutput, overwriting existing files. */
char *Unzip(const char *filenameZip, const char *directoryOutput, const char *args)
{
	char *pattern = strdup(args);
	for (char *c = pattern; *c; c++) if (*c == '\\') *c = '/';
	char *const argv[] = {"unzip", "-o", "-qq", (char *)filenameZip, pattern, "-d", (char *)directoryOutput, NULL};
	char *result = Run(argv);
	free(pattern);
	return result;
}

/* Converts a Word document into an HTML file. */
char *Html(const char *filenameDoc, const char *filenameHtml)
{
	char *const argv[] = {"wvHtml", (char *)filenameDoc, (char *)filenameHtml, NULL};
	return Run(argv);
}

/* Reduces the image file to 256 colours in place, keeping it a .bmp. */
char *Color8(const char *fileName)
{
	char *output = malloc(strlen(fileName) + 6);
	sprintf(output, "BMP3:%s", fileName);
	char *const argv[] = {"convert", (char *)fileName, "-colors", "256", "-type", "Palette", "-compress", "None", output, NULL};
	char *result = Run(argv);
	free(output);
	return result;
}
