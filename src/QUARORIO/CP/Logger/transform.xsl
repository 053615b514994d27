<?xml version="1.0" encoding="utf-8"?>
<!-- Stylesheet of the job log (ColorProofLog.xml); CPLoggerTool keeps it beside the log and copies it with an export. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/Log">
    <html>
      <body>
        <table border="1">
          <tr><th>Time</th><th>Id</th><th>Name</th><th>State</th><th>Type</th></tr>
          <xsl:for-each select="Job">
            <tr>
              <td><xsl:value-of select="@Time"/></td>
              <td><xsl:value-of select="Id"/></td>
              <td><xsl:value-of select="Name"/></td>
              <td><xsl:value-of select="State"/></td>
              <td><xsl:value-of select="Type"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
